/*
 * Configures the warning dialog shown when exporting a Lorvino to a Pez file fails, with title,
 * message and buttons chosen from the PezFileCreationError given at construction. InitializeUI
 * sets the warning icon, then fills the texts and the buttons in two separate steps that both
 * branch on that error. Only AssetNotFoundInRepo offers a second button, letting the user export
 * anyway or go to editing instead, while other errors show a single acknowledgement button.
 * CreateNewResult translates the pressed button into a PezExportFailureAction.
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
    public class PezExportFailureDialogViewModel : CommonDialogViewModel<PezExportFailureDialogResult>
    {
        private readonly I18n i18n;

        public PezExportFailureDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, PezFileCreationError pezFileCreationError)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            PezFileCreationError = pezFileCreationError;

            InitializeUI();
        }

        public PezFileCreationError PezFileCreationError { get; private set; }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/exportWarningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            IsDefaultButtonAvailable = true;

            SetErrorTextsForExportingLorvinoFailedDialog();
            SetButtonsForExportingLorvinoFailedDialog();
        }

        private void SetErrorTextsForExportingLorvinoFailedDialog()
        {
            I18nString errorTitleCode;
            I18nString errorTextCode;

            switch (PezFileCreationError)
            {
                case PezFileCreationError.AccessDenied:
                    // Access denied reuses the "choose another" title with a write-permission
                    // message.
                    errorTitleCode = i18n.PezExportChooseAnotherErrorTitle;
                    errorTextCode = i18n.PezExportNoPermissionToWriteFileErrorMessage;
                    break;
                case PezFileCreationError.NoAvailableSpace:
                    errorTitleCode = i18n.PezExportNotEnoughDiskSpaceErrorTitle;
                    errorTextCode = i18n.PezExportNotEnoughDiskSpaceErrorMessage;
                    break;
                case PezFileCreationError.AssetNotFoundInRepo:
                    errorTitleCode = i18n.PezExportAssetNotFoundInRepoErrorTitle;
                    errorTextCode = i18n.PezExportAssetNotFoundInRepoErrorMessage;
                    break;
                default:
                    // Any error value without its own case, including new enum members, falls back
                    // to the generic unknown-error title and message.
                    errorTitleCode = i18n.PezExportUnknownErrorTitle;
                    errorTextCode = i18n.PezExportUnkownErrorMessage;
                    break;
            }

            DialogTitle = errorTitleCode;
            FirstTextLine = errorTextCode;
            // Every export error uses a single message line, so the second line is set to an empty
            // static string.
            SecondTextLine = string.Empty.ToStaticI18nString();
        }

        private void SetButtonsForExportingLorvinoFailedDialog()
        {
            IsDefaultButtonAvailable = true;

            // A missing repository asset is the only case with a choice: the default button
            // exports anyway and the fallback opens the item for editing.
            if (PezFileCreationError == PezFileCreationError.AssetNotFoundInRepo)
            {
                DefaultButtonText = i18n.ExportingLorvinoFailedDialogExportAnywayButton;
                FallbackButtonText = i18n.ExportingLorvinoFailedDialogEditButton;
                IsFallbackButtonAvailable = true;
            }
            else
            {
                DefaultButtonText = i18n.ExportingLorvinoFailedDialogDefaultButton;
                // With no fallback, the default button is the only button for these errors.
                IsFallbackButtonAvailable = false;
            }
        }

		public override PezExportFailureDialogResult CreateNewResult(CommonUserAction dialogResult)
		{
		    PezExportFailureAction action;
			switch (dialogResult)
		    {
                // For AssetNotFoundInRepo this is "export anyway"; for other errors it is the lone
                // acknowledgement button, which also yields ExportAsIs.
                case CommonUserAction.Default:
		            action = PezExportFailureAction.ExportAsIs;
		            break;
                case CommonUserAction.Fallback:
		            // The fallback exists only in the AssetNotFoundInRepo layout, where it is the
		            // edit button.
		            action = PezExportFailureAction.OpenLorvino;
		            break;
                case CommonUserAction.Cancel:
		            action = PezExportFailureAction.Cancel;
		            break;
				default:
                    // An unhandled CommonUserAction value throws rather than returning a default
                    // action.
                    throw new NotImplementedException(String.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
		    }

			return new PezExportFailureDialogResult { SelectedAction = action };
		}
    }
}
