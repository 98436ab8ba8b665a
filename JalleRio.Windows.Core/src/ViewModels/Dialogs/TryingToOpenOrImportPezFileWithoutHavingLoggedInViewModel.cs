/*
 * Builds a one-button warning dialog for opening or importing a pez file without being logged in.
 * It fills the image, title, one text line and an OK button once in the constructor and parents
 * the dialog to the main window.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel : CommonDialogViewModel<DialogResult>
    {
        private readonly I18n i18n;

        public TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            InitializeUI();
        }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            DialogTitle = i18n.TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelTitle;
            FirstTextLine = i18n.TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelDescriptionLine1;
            SecondTextLine = string.Empty.ToStaticI18nString();

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.OK;

            // Only the OK button is shown; the second text line above is set to empty rather than
            // left unset.
            IsFallbackButtonAvailable = false;
        }

        public override DialogResult CreateNewResult(CommonUserAction result)
        {
            // The result carries no data, so callers learn only that the dialog closed, not which
            // action closed it.
            return new DialogResult();
        }
    }
}
