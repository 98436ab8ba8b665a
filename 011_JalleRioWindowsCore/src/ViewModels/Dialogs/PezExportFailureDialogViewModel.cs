using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Explains a failed export; only a missing asset offers export anyway or going back to edit.
    /// </summary>
    public class PezExportFailureDialogViewModel : CommonDialogViewModel<PezExportFailureDialogResult>
    {
        public PezExportFailureDialogViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, PezFileCreationError pezFileCreationError)
            : base(translationManager, localizationManager)
        {
            PezFileCreationError = pezFileCreationError;

            InitializeUI();
        }

        public PezFileCreationError PezFileCreationError { get; private set; }

        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/exportWarningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            IsDefaultButtonAvailable = true;

            SetErrorTextsForExportingLorvinoFailedDialog();
            SetButtonsForExportingLorvinoFailedDialog();
        }

        private void SetErrorTextsForExportingLorvinoFailedDialog()
        {
            string errorTitleCode;
            string errorTextCode;

            // Access denied reuses a title asking to choose another location; its message text is
            // still specific to write permission.
            switch (PezFileCreationError)
            {
                case PezFileCreationError.AccessDenied:
                    errorTitleCode = "PezExportChooseAnotherErrorTitle";
                    errorTextCode = "PezExportNoPermissionToWriteFileErrorMessage";
                    break;
                case PezFileCreationError.NoAvailableSpace:
                    errorTitleCode = "PezExportNotEnoughDiskSpaceErrorTitle";
                    errorTextCode = "PezExportNotEnoughDiskSpaceErrorMessage";
                    break;
                case PezFileCreationError.AssetNotFoundInRepo:
                    errorTitleCode = "PezExportAssetNotFoundInRepoErrorTitle";
                    errorTextCode = "PezExportAssetNotFoundInRepoErrorMessage";
                    break;
                default:
                    errorTitleCode = "PezExportUnknownErrorTitle";
                    // The key really is spelled this way, so the translation lookup has to use
                    // this exact spelling.
                    errorTextCode = "PezExportUnkownErrorMessage";
                    break;
            }

            DialogTitle = translationManager.GetTranslation(errorTitleCode);
            FirstTextLine = translationManager.GetTranslation(errorTextCode);
            // Every export error fits in one line, so the second line is always empty.
            SecondTextLine = string.Empty;
        }

        private void SetButtonsForExportingLorvinoFailedDialog()
        {
            // Already set in InitializeUI; setting it again here keeps this method complete if it
            // is called on its own.
            IsDefaultButtonAvailable = true;

            if (PezFileCreationError == PezFileCreationError.AssetNotFoundInRepo)
            {
                DefaultButtonText = translationManager.GetTranslation("ExportingLorvinoFailedDialogExportAnywayButton");
                // Fallback opens the presentation so the user can fix the missing asset before
                // exporting.
                FallbackButtonText = translationManager.GetTranslation("ExportingLorvinoFailedDialogEditButton");
                IsFallbackButtonAvailable = true;
            }
            else
            {
                DefaultButtonText = translationManager.GetTranslation("ExportingLorvinoFailedDialogDefaultButton");
                IsFallbackButtonAvailable = false;
            }
        }

		public override PezExportFailureDialogResult CreateNewResult(CommonUserAction dialogResult)
		{
		    PezExportFailureAction action;
			switch (dialogResult)
		    {
                case CommonUserAction.Default:
		            action = PezExportFailureAction.ExportAsIs;
		            break;
                case CommonUserAction.Fallback:
		            // Fallback only means open-presentation when the asset is missing, because
		            // that is the only case where the button is shown.
		            action = PezExportFailureAction.OpenLorvino;
		            break;
                case CommonUserAction.Cancel:
		            action = PezExportFailureAction.Cancel;
		            break;
				default:
                    throw new NotImplementedException(String.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
		    }

			return new PezExportFailureDialogResult { SelectedAction = action };
		}
    }
}
