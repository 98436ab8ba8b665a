/*
 * Builds a delete-folder confirmation dialog. The constructor stores the folder name and fills
 * every text, image and button of the base common dialog once. CreateNewResult turns the button
 * the user pressed into a DeleteConfirmationResult. The dialog is always parented to the main
 * window.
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
    public class DeleteFolderDialogViewModel : CommonDialogViewModel<DeleteConfirmationResult>
    {
        private readonly I18n i18n;

        public DeleteFolderDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper,
                                                       I18n i18n,
                                                       string folderName)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            FolderName = folderName;

            InitializeUI();
        }

        public string FolderName { get; }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            IsLargeImageShaded = false;
            var maxLength = 100;
            // Names longer than 100 characters are cut to their first 100 and get "..." appended,
            // so a 150-character name shows as 103 characters, while a name of exactly 100 stays
            // whole. folderName must not be null, since its Length is read here.
            var displayFolderName = FolderName.Length > maxLength ? FolderName.Substring(0, maxLength) + "..." : FolderName;
            DialogTitle = i18n.DeleteFolderTitle(displayFolderName);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.DeleteFolderDeleteButton;

            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.CancelButton;

            FirstTextLine = i18n.DeleteFolderTextLine1;
            SecondTextLine = i18n.DeleteFolderTextLine2(i18n.SyncedPrezis.Value);
        }

        public override DeleteConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Only the default (delete) button confirms; the fallback, a cancel or any other
            // action gives IsDeleteConfirmed false.
            return new DeleteConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
