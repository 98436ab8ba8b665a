using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Asks the user to confirm removing themselves from the collaborators of a Lorvino.
    /// </summary>
    public class RemoveCurrentUserDialogViewModel : CommonDialogViewModel<RemoveCurrentUserConfirmationResult>
    {
        private readonly Lid editorId;

        public RemoveCurrentUserDialogViewModel(ITranslationManager translationManager,
                                                     ILocalizationManager localizationManager,
                                                     string lorvinoTitle,
                                                     Lid editorId)
            : base(translationManager, localizationManager)
        {
            LorvinoTitle = lorvinoTitle;
            this.editorId = editorId;

            InitializeUI();
        }

        public string LorvinoTitle { get; private set; }

        public Uri ThumbnailUri { get; private set; }

        /// <summary>
        /// A null editor id means the dialog has no parent editor window.
        /// </summary>
        public override Lid ParentEditorWindowLid => editorId;

        protected override void InitializeUI()
        {
            DialogTitle = translationManager.GetTranslation(Texts.ShareDialogRemoveFromLorvino);

            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.RemoveButton);

            IsFallbackButtonAvailable = true;
            FallbackButtonText = translationManager.GetTranslation(Texts.CancelButton);

            // Without an editor id, one general message is shown and the second line stays blank.
            // When opened from an editor, a two-line message is used instead.
            if (editorId == null)
            {
                FirstTextLine = translationManager.GetTranslation(Texts.RemoveCurrentUserCollaboratorsMessage);
                SecondTextLine = "";
            }
            else
            {
                FirstTextLine = translationManager.GetTranslation(Texts.RemoveCurrentUserCollaboratorsInEditorFirstLine);
                SecondTextLine = translationManager.GetTranslation(Texts.RemoveCurrentUserCollaboratorsInEditorSecondLine);
            }
        }

        public override RemoveCurrentUserConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Only the Default (Remove) button confirms. Fallback, Cancel and any other action
            // produce false.
            return new RemoveCurrentUserConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
