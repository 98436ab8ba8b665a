/*
 * Builds the title, thumbnail, text lines and buttons of a dialog that confirms deleting a
 * Lorvino, with wording that depends on whether the item is online, offline or local. Construction
 * stores the inputs and then calls InitializeUI, which picks one of three initializers by
 * DeleteDialogType. Each initializer first runs InitializeCommonUI for the shared title, image and
 * button setup, then sets its own two text lines. CreateNewResult maps the user's button choice to
 * a delete confirmation result.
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
    public class DeleteDialogViewModel : CommonDialogViewModel<DeleteConfirmationResult>
    {
        private readonly I18n i18n;

        public DeleteDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, string lorvinoTitle, Uri thumbnailUri, DeleteDialogType deleteDialogType)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            LorvinoTitle = lorvinoTitle;
            ThumbnailUri = thumbnailUri;
            DeleteDialogType = deleteDialogType;

            // InitializeUI reads LorvinoTitle, ThumbnailUri and DeleteDialogType, so it has to run
            // after all three are assigned.
            InitializeUI();
        }

        public string LorvinoTitle { get; private set; }
        public Uri ThumbnailUri { get; private set; }

        public DeleteDialogType DeleteDialogType { get; private set; }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        private void InitializeUI()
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
                    // An enum value with no branch fails at construction rather than producing a
                    // dialog with no text lines.
                    throw new NotImplementedException(String.Format("DeleteDialogType.{0} is not handled properly in {1}", DeleteDialogType, GetType()));
            }
        }

        private void InitializeOnlineUI()
        {
            InitializeCommonUI();

            // Only the online variant puts the item's title into the first line; the offline and
            // local lines are fixed strings.
            FirstTextLine = i18n.DeleteLorvinoOnlineFirstLine(LorvinoTitle);
            SecondTextLine = i18n.DeleteLorvinoOnlineSecondLine;
        }

		private void InitializeOfflineUI()
		{
		    InitializeCommonUI();

		    FirstTextLine = i18n.DeleteLorvinoOfflineFirstLine;
		    SecondTextLine = i18n.DeleteLorvinoOfflineSecondLine;
		}

        private void InitializeLocalUI()
        {
            InitializeCommonUI();

            FirstTextLine = i18n.DeleteLorvinoLocalFirstLine;
            SecondTextLine = i18n.DeleteLorvinoLocalSecondLine;
        }

        private void InitializeCommonUI()
        {
            // The item's own thumbnail is the large image, shown unshaded.
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = false;

            DialogTitle = i18n.DeleteLorvinoTitle(LorvinoTitle);
            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.DeleteLorvinoButton;
            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.CancelButton;
        }

		public override DeleteConfirmationResult CreateNewResult(CommonUserAction result)
        {
            // Only the default button, labelled as the delete action, confirms; the Cancel
            // fallback or any other action gives IsDeleteConfirmed false.
            return new DeleteConfirmationResult { IsDeleteConfirmed = result == CommonUserAction.Default };
        }
    }
}
