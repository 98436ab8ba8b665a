using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Reports why a portable export failed. When an asset is missing, it also lets the user export
    /// anyway or go back to editing.
    /// </summary>
    public class PortableExportFailureDialogViewModel : CommonDialogViewModel<PortableExportFailureDialogResult>
    {
        private readonly PortableCreationResultKind kind;

        public PortableExportFailureDialogViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, PortableCreationResultKind kind)
            : base(translationManager, localizationManager)
        {
            this.kind = kind;

            InitializeUI();
        }

        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/exportWarningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.OK);

            SetErrorTextsForExportingLorvinoFailedDialog();
            SetButtonsForExportingLorvinoFailedDialog();
        }

        private void SetErrorTextsForExportingLorvinoFailedDialog()
        {
            string dialogTitle, firstTextLine;
            // Each known failure kind picks its own title and message keys. Any other kind falls
            // back to the generic unknown-error texts.
            switch (kind)
            {
                case PortableCreationResultKind.AccessDenied:
                    dialogTitle = Texts.PezExportChooseAnotherErrorTitle;
                    firstTextLine = Texts.PezExportNoPermissionToWriteFileErrorMessage;
                    break;
                case PortableCreationResultKind.NoAvailableSpace:
                    dialogTitle = Texts.PezExportNotEnoughDiskSpaceErrorTitle;
                    firstTextLine = Texts.PezExportNotEnoughDiskSpaceErrorMessage;
                    break;
                case PortableCreationResultKind.AssetNotFoundInRepo:
                    dialogTitle = Texts.PezExportAssetNotFoundInRepoErrorTitle;
                    firstTextLine = Texts.PezExportAssetNotFoundInRepoErrorMessage;
                    break;
                default:
                    dialogTitle = Texts.PezExportUnknownErrorTitle;
                    firstTextLine = Texts.PezExportUnkownErrorMessage;
                    break;
            }

            // The selected keys are translated only once, after the switch. The second line is
            // always empty.
            DialogTitle = translationManager.GetTranslation(dialogTitle);
            FirstTextLine = translationManager.GetTranslation(firstTextLine);
            SecondTextLine = string.Empty;
        }

        private void SetButtonsForExportingLorvinoFailedDialog()
        {
            IsDefaultButtonAvailable = true;

            // Only AssetNotFoundInRepo offers two choices, Export anyway and Edit. Every other
            // kind shows a single acknowledge button.
            if (kind == PortableCreationResultKind.AssetNotFoundInRepo)
            {
                DefaultButtonText = translationManager.GetTranslation(Texts.ExportingLorvinoFailedDialogExportAnywayButton);
                FallbackButtonText = translationManager.GetTranslation(Texts.ExportingLorvinoFailedDialogEditButton);
                IsFallbackButtonAvailable = true;
            }
            else
            {
                DefaultButtonText = translationManager.GetTranslation(Texts.ExportingLorvinoFailedDialogDefaultButton);
                IsFallbackButtonAvailable = false;
            }
        }

        public override PortableExportFailureDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            PortableExportFailureAction selectedAction;
            // Default maps to ExportAsIs for every kind, including those whose single button is
            // not labelled as exporting anyway.
            switch (dialogResult)
            {
                case CommonUserAction.Default:
                    selectedAction = PortableExportFailureAction.ExportAsIs;
                    break;
                case CommonUserAction.Fallback:
                    selectedAction = PortableExportFailureAction.OpenLorvino;
                    break;
                case CommonUserAction.Cancel:
                    selectedAction = PortableExportFailureAction.Cancel;
                    break;
                default:
                    // Any action not listed above throws rather than being mapped to a guessed
                    // choice.
                    throw new NotImplementedException(string.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
            }
            return new PortableExportFailureDialogResult { SelectedAction = selectedAction };
        }
    }
}
