/*
 * Fills the base common dialog's image, overlay, texts and buttons once in the constructor from a
 * Lorvino descriptor and a thumbnail. The default button is labelled as a retry, and
 * CreateNewResult reports IsRetrying only when that button was pressed. The dialog is parented to
 * the Lorvino's own window, or to the main window when no such window id is produced.
 */
using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Shown when downloading a Lorvino fails. It offers a retry, or a way out.
    /// </summary>
    public class LorvinoDownloadFailureViewModel : CommonDialogViewModel<LorvinoSyncFailureDialogResult>
    {
        private readonly LorvinoDescriptor lorvinoDescriptor;

        private readonly I18n i18n;


        public LorvinoDownloadFailureViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, LorvinoDescriptor lorvinoDescriptor, Uri thumbnailUri)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            this.lorvinoDescriptor = lorvinoDescriptor;
            ThumbnailUri = thumbnailUri;

            InitializeUI();
        }

        public Uri ThumbnailUri { get; private set; }

        /// <summary>
        /// Falls back to the main window when CreateLorvinoWindowId returns null for this Lid.
        /// </summary>
        public override WindowId ParentWindowId => WindowId.CreateLorvinoWindowId(lorvinoDescriptor.Lid) ?? WindowId.MainWindow;

        public LorvinoDescriptor LorvinoDescriptor => lorvinoDescriptor;

        private void InitializeUI()
        {
            // The Lorvino's thumbnail is shown shaded, with the warning icon as the small overlay
            // image.
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = true;
            SmallImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            DialogTitle = i18n.LorvinoDownloadFailDialogTitle;
            FirstTextLine = i18n.LorvinoDownloadFailDialogTextLine1;
            SecondTextLine = i18n.LorvinoDownloadFailDialogTextLine2;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.TryAgain;

            IsFallbackButtonAvailable = true;
            // Edit anyway is offered only for a Lorvino that is already downloaded and has
            // coediting off; in every other case the fallback button just closes.
            FallbackButtonText = lorvinoDescriptor.IsDownloaded && !lorvinoDescriptor.LorvinoState.IsCoeditEnabled
                                     ? i18n.EditAnyway
                                     : i18n.Close;
        }

        public override LorvinoSyncFailureDialogResult CreateNewResult(CommonUserAction result)
        {
            // Any action other than the default button, including the fallback, gives IsRetrying
            // false.
            return new LorvinoSyncFailureDialogResult { IsRetrying = result == CommonUserAction.Default };
        }
    }
}
