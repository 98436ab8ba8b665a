/*
 * Builds a dialog for an imported file that matches one already present, filling the shared dialog
 * properties from localized strings and the given thumbnail. The constructor stores the thumbnail
 * and then calls InitializeUI, which copies it into the large image and sets both buttons. Once
 * the user acts, CreateNewResult turns the common action into open existing, import as new or
 * cancel.
 */
using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Asked when an imported file is already present; the default reopens the existing copy and
    /// the fallback imports a second one.
    /// </summary>
    public class PezImportConflictDialogViewModel : CommonDialogViewModel<PezImportConflictDialogResult>
    {
        private readonly I18n i18n;

        public PezImportConflictDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, Uri thumbnailUri)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            ThumbnailUri = thumbnailUri;

            // InitializeUI reads ThumbnailUri, so it has to run after that property is assigned;
            // called earlier, LargeImage would stay null.
            InitializeUI();
        }

        public Uri ThumbnailUri { get; private set; }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = false;
            DialogTitle = i18n.ImportConflictDialogTitle;
            FirstTextLine = i18n.ImportConflictDialogTextFirstLine;
            SecondTextLine = i18n.ImportConflictDialogTextSecondLine;

            // Both buttons are enabled because each leads to a real action; neither one stands for
            // cancel here.
            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.ImportConflictDialogOpenButton;
            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.ImportConflictDialogImportButton;
        }

        /// <summary>
        /// The fallback here is import as new rather than cancel, so closing the dialog is the only
        /// way to do neither.
        /// </summary>
        public override PezImportConflictDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            PezImportConflictAction action;
            switch (dialogResult)
            {
                case CommonUserAction.Default:
                    action = PezImportConflictAction.OpenExisting;
                    break;
                case CommonUserAction.Fallback:
                    action = PezImportConflictAction.ImportAsNew;
                    break;
                case CommonUserAction.Cancel:
                    action = PezImportConflictAction.Cancel;
                    break;
                // A CommonUserAction value other than these three throws here rather than being
                // treated as one of them, so a new member has to be mapped before this dialog can
                // return it.
                default:
                    throw new NotImplementedException(String.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
            }

            return new PezImportConflictDialogResult { SelectedAction = action };
        }
    }
}
