/*
 * Fills the common dialog's title, warning image, texts and remove/cancel buttons once in the
 * constructor. Whether an editor id was passed decides both the parent window and which message is
 * shown. CreateNewResult sets IsDeleteConfirmed only when the default remove button was pressed.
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
    /// <summary>
    /// Asks the user to confirm removing themselves from the collaborators of a Lorvino.
    /// </summary>
    public class RemoveCurrentUserDialogViewModel : CommonDialogViewModel<RemoveCurrentUserConfirmationResult>
    {
        private readonly Lid editorId;

        private readonly I18n i18n;


        public RemoveCurrentUserDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper,
                                                     I18n i18n,
                                                     string lorvinoTitle,
                                                     Lid editorId)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            LorvinoTitle = lorvinoTitle;
            this.editorId = editorId;

            InitializeUI();
        }

        public string LorvinoTitle { get; private set; }

        public Uri ThumbnailUri { get; private set; }

        /// <summary>
        /// Falls back to the main window when CreateLorvinoWindowId returns null.
        /// </summary>
        public override WindowId ParentWindowId => WindowId.CreateLorvinoWindowId(editorId) ?? WindowId.MainWindow;

        private void InitializeUI()
        {
            DialogTitle = i18n.ShareDialogRemoveFromLorvino;

            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.RemoveButton;

            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.CancelButton;

            // Without an editor id, the dialog uses the single general message and an empty second
            // line; with one, the two editor-specific lines are used.
            if (editorId == null)
            {
                FirstTextLine = i18n.RemoveCurrentUserCollaboratorsMessage;
                SecondTextLine = string.Empty.ToStaticI18nString();
            }
            else
            {
                FirstTextLine = i18n.RemoveCurrentUserCollaboratorsInEditorFirstLine;
                SecondTextLine = i18n.RemoveCurrentUserCollaboratorsInEditorSecondLine;
            }
        }

        public override RemoveCurrentUserConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Cancel, fallback or any other action gives IsDeleteConfirmed false.
            return new RemoveCurrentUserConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
