/*
 * Builds the dialog shown when creating a portable export fails, choosing its title, message and
 * buttons from the PortableCreationResultKind passed in. The constructor fills the common dialog
 * once: InitializeUI sets the image, then calls the text setter and the button setter, both of
 * which branch on kind. CreateNewResult turns the pressed button into a
 * PortableExportFailureAction for the caller.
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
    public class PortableExportFailureDialogViewModel : CommonDialogViewModel<PortableExportFailureDialogResult>
    {
        /// <summary>
        /// Fixed at construction; both the texts and the button layout are derived from it.
        /// </summary>
        private readonly PortableCreationResultKind kind;

        private readonly I18n i18n;


        public PortableExportFailureDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, PortableCreationResultKind kind)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            this.kind = kind;

            InitializeUI();
        }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/exportWarningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.OK;

            SetErrorTextsForExportingLorvinoFailedDialog();
            SetButtonsForExportingLorvinoFailedDialog();
        }

        private void SetErrorTextsForExportingLorvinoFailedDialog()
        {
            I18nString dialogTitle, firstTextLine;
            // AccessDenied, NoAvailableSpace and AssetNotFoundInRepo each get their own title and
            // message; every other kind falls to the generic unknown-error texts.
            switch (kind)
            {
                case PortableCreationResultKind.AccessDenied:
                    dialogTitle = i18n.PezExportChooseAnotherErrorTitle;
                    firstTextLine = i18n.PezExportNoPermissionToWriteFileErrorMessage;
                    break;
                case PortableCreationResultKind.NoAvailableSpace:
                    dialogTitle = i18n.PezExportNotEnoughDiskSpaceErrorTitle;
                    firstTextLine = i18n.PezExportNotEnoughDiskSpaceErrorMessage;
                    break;
                case PortableCreationResultKind.AssetNotFoundInRepo:
                    dialogTitle = i18n.PezExportAssetNotFoundInRepoErrorTitle;
                    firstTextLine = i18n.PezExportAssetNotFoundInRepoErrorMessage;
                    break;
                default:
                    dialogTitle = i18n.PezExportUnknownErrorTitle;
                    firstTextLine = i18n.PezExportUnkownErrorMessage;
                    break;
            }

            DialogTitle = dialogTitle;
            FirstTextLine = firstTextLine;
            // The second line is always empty for this dialog.
            SecondTextLine = string.Empty.ToStaticI18nString();
        }

        private void SetButtonsForExportingLorvinoFailedDialog()
        {
            IsDefaultButtonAvailable = true;

            // Only a missing asset offers a choice: the default button exports anyway and the
            // fallback leads to editing. Every other kind shows a single default button.
            if (kind == PortableCreationResultKind.AssetNotFoundInRepo)
            {
                DefaultButtonText = i18n.ExportingLorvinoFailedDialogExportAnywayButton;
                FallbackButtonText = i18n.ExportingLorvinoFailedDialogEditButton;
                IsFallbackButtonAvailable = true;
            }
            else
            {
                DefaultButtonText = i18n.ExportingLorvinoFailedDialogDefaultButton;
                IsFallbackButtonAvailable = false;
            }
        }

        public override PortableExportFailureDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            PortableExportFailureAction selectedAction;
            // Default maps to ExportAsIs, Fallback to OpenLorvino and Cancel to Cancel, so for
            // kinds with one button, pressing it still yields ExportAsIs. Any other
            // CommonUserAction value throws NotImplementedException naming the value and this
            // type.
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
                    throw new NotImplementedException(string.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
            }
            return new PortableExportFailureDialogResult { SelectedAction = selectedAction };
        }
    }
}
