using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Tells the user that a portable file cannot be opened or imported before logging in. It
    /// offers a single OK button.
    /// </summary>
    public class TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel : CommonDialogViewModel<DialogResult>
    {
        public TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager)
            : base(translationManager, localizationManager)
        {
            InitializeUI();
        }

        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            DialogTitle = translationManager.GetTranslation(Texts.TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelTitle);
            FirstTextLine = translationManager.GetTranslation(Texts.TryingToOpenOrImportPezFileWithoutHavingLoggedInViewModelDescriptionLine1);
            SecondTextLine = string.Empty;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.OK);

            IsFallbackButtonAvailable = false;
        }

        public override DialogResult CreateNewResult(CommonUserAction result)
        {
            // The result carries no data, because the dialog offers only one choice.
            return new DialogResult();
        }
    }
}
