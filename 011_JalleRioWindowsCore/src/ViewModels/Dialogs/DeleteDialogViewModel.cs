using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Confirms deleting one presentation; the result is a yes/no, since only the default button
    /// counts as confirmation.
    /// </summary>
    public class DeleteDialogViewModel : CommonDialogViewModel<DeleteConfirmationResult>
    {
        public DeleteDialogViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, string lorvinoTitle, Uri thumbnailUri, DeleteDialogType deleteDialogType)
            : base(translationManager, localizationManager)
        {
            LorvinoTitle = lorvinoTitle;
            ThumbnailUri = thumbnailUri;
            DeleteDialogType = deleteDialogType;

            // Runs after the properties are set because the texts and image are built from them;
            // calling it earlier would format an empty title.
            InitializeUI();
        }

        public string LorvinoTitle { get; private set; }
        public Uri ThumbnailUri { get; private set; }

        public DeleteDialogType DeleteDialogType { get; private set; }

        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            switch (DeleteDialogType)
            {
                case DeleteDialogType.Online:
                    InitializeOnlineUI();
                    break;
                case DeleteDialogType.Offline:
                    InitializeOfflineUI();
                    break;
                case DeleteDialogType.Local:
                    InitializeLocalUI();
                    break;
                default:
                    // An enum value with no matching text set fails at construction, so the dialog
                    // never opens showing blank lines.
                    throw new NotImplementedException(String.Format("DeleteDialogType.{0} is not handled properly in {1}", DeleteDialogType, GetType()));
            }
        }

        private void InitializeOnlineUI()
        {
            InitializeCommonUI();

            // The translation must hold a {0} placeholder for the title; a stray extra placeholder
            // makes String.Format throw a FormatException.
            FirstTextLine = String.Format(translationManager.GetTranslation("DeleteLorvinoOnlineFirstLine"), LorvinoTitle);
            SecondTextLine = translationManager.GetTranslation("DeleteLorvinoOnlineSecondLine");
        }

		private void InitializeOfflineUI()
		{
		    InitializeCommonUI();

		    FirstTextLine = String.Format(translationManager.GetTranslation("DeleteLorvinoOfflineFirstLine"), LorvinoTitle);
		    SecondTextLine = translationManager.GetTranslation("DeleteLorvinoOfflineSecondLine");
		}

        private void InitializeLocalUI()
        {
            InitializeCommonUI();

            FirstTextLine = String.Format(translationManager.GetTranslation("DeleteLorvinoLocalFirstLine"), LorvinoTitle);
            SecondTextLine = translationManager.GetTranslation("DeleteLorvinoLocalSecondLine");
        }

        /// <summary>
        /// Shared by all three delete variants; only the two body lines differ between online,
        /// offline and local.
        /// </summary>
        private void InitializeCommonUI()
        {
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = false;

            DialogTitle = String.Format(translationManager.GetTranslation("DeleteLorvinoTitle"), LorvinoTitle);
            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation("DeleteLorvinoButton");
            IsFallbackButtonAvailable = true;
            FallbackButtonText = translationManager.GetTranslation("CancelButton");
        }

		public override DeleteConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Both fallback and cancel count as not confirmed, so closing the dialog never deletes
            // anything.
            return new DeleteConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
