/*
 * Configures the warning dialog for a failed Pez import, with texts and buttons chosen from the
 * PezFileImportError passed in. Only AssetNotFoundInRepo gets its own texts and a two-button
 * layout for importing anyway or cancelling. Every other error falls through to generic
 * import-failure texts and a single OK button. CreateNewResult turns the pressed button into a
 * PezImportFailureAction.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class PezImportFailureDialogViewModel : CommonDialogViewModel<PezImportFailureDialogResult>
    {
        private readonly I18n i18n;

        public PezImportFailureDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, PezFileImportError pezFileImportError)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            PezFileImportError = pezFileImportError;

            InitializeUI();
        }

        public PezFileImportError PezFileImportError { get; private set; }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/importWarningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            IsDefaultButtonAvailable = true;

            SetErrorTextsForImportLorvinoFailedDialog();
            SetButtonsForImportLorvinoFailedDialog();
        }

        private void SetErrorTextsForImportLorvinoFailedDialog()
        {
            switch (PezFileImportError)
            {
                case PezFileImportError.AssetNotFoundInRepo:
                    DialogTitle = i18n.PezImportAssetNotFoundInRepoErrorTitle;
                    FirstTextLine = i18n.PezImportAssetNotFoundInRepoErrorMessage;
                    // This case has a single message line, so the second line is set to an empty
                    // static string.
                    SecondTextLine = string.Empty.ToStaticI18nString();
                    break;
                default:
                    // Any other error value gets the generic two-line import-failure texts.
                    DialogTitle = i18n.ImportFailureTitle;
                    FirstTextLine = i18n.ImportFailureDescriptionLine1;
                    SecondTextLine = i18n.ImportFailureDescriptionLine2;
                    break;
            }
        }

        private void SetButtonsForImportLorvinoFailedDialog()
        {
            switch (PezFileImportError)
            {
                case PezFileImportError.AssetNotFoundInRepo:
                    // Default imports anyway and fallback cancels, so the user can accept the
                    // missing asset or stop.
                    IsFallbackButtonAvailable = true;
                    DefaultButtonText = i18n.ImportLorvinoFailedDialogImportAnywayButton;
                    FallbackButtonText = i18n.CancelButton;
                    break;
                default:
                    // With the fallback hidden, OK is the only choice, and pressing it still maps
                    // to ImportAsIs in CreateNewResult.
                    IsFallbackButtonAvailable = false;
                    DefaultButtonText = i18n.OK;
                    break;
            }
        }

        public override PezImportFailureDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            PezImportFailureAction action;
            switch (dialogResult)
            {
                case CommonUserAction.Default:
                    action = PezImportFailureAction.ImportAsIs;
                    break;
                // Fallback is the Cancel button shown for AssetNotFoundInRepo, so it and a plain
                // cancel both give Cancel.
                case CommonUserAction.Fallback:
                case CommonUserAction.Cancel:
                    action = PezImportFailureAction.Cancel;
                    break;
                default:
                    // An unhandled CommonUserAction value throws rather than returning a default
                    // action.
                    throw new NotImplementedException(String.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
            }

            return new PezImportFailureDialogResult { SelectedAction = action };
        }
    }
}
