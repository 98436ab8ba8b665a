using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Asks the user to confirm deleting a folder, with its name shown in the title.
    /// </summary>
    public class DeleteFolderDialogViewModel : CommonDialogViewModel<DeleteConfirmationResult>
    {
        public DeleteFolderDialogViewModel(ITranslationManager translationManager,
                                                       ILocalizationManager localizationManager,
                                                       string folderName)
            : base(translationManager, localizationManager)
        {
            FolderName = folderName;

            InitializeUI();
        }

        public string FolderName { get; }

        /// <summary>
        /// This dialog is never tied to an editor window.
        /// </summary>
        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            // Names longer than 100 characters are cut to their first 100 characters plus "...".
            // For example, a 130-character name is displayed as 103 characters.
            var maxLength = 100;
            var displayFolderName = FolderName.Length > maxLength ? FolderName.Substring(0, maxLength) + "..." : FolderName;
            DialogTitle = string.Format(translationManager.GetTranslation(Texts.DeleteFolderTitle), displayFolderName);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.DeleteFolderDeleteButton);

            IsFallbackButtonAvailable = true;
            FallbackButtonText = translationManager.GetTranslation(Texts.CancelButton);

            FirstTextLine = translationManager.GetTranslation(Texts.DeleteFolderTextLine1);
            // The second line's translation is a format string that receives the synced-items text
            // as its argument.
            SecondTextLine = string.Format(translationManager.GetTranslation(Texts.DeleteFolderTextLine2), translationManager.GetSyncedPrezisText());
        }

        public override DeleteConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Only the Default button confirms the deletion. Every other action leaves the folder
            // in place.
            return new DeleteConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
