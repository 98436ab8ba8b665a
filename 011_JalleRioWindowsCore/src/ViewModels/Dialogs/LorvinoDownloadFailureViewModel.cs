using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Shown when downloading a Lorvino fails. It offers a retry, or a way out.
    /// </summary>
    public class LorvinoDownloadFailureViewModel : CommonDialogViewModel<LorvinoSyncFailureDialogResult>
    {
        private readonly LorvinoDescriptor lorvinoDescriptor;

        public LorvinoDownloadFailureViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, LorvinoDescriptor lorvinoDescriptor, Uri thumbnailUri)
            : base(translationManager, localizationManager)
        {
            this.lorvinoDescriptor = lorvinoDescriptor;
            ThumbnailUri = thumbnailUri;

            InitializeUI();
        }

        public Uri ThumbnailUri { get; private set; }

        public override Lid ParentEditorWindowLid => lorvinoDescriptor.Lid;

        public LorvinoDescriptor LorvinoDescriptor => lorvinoDescriptor;

        protected override void InitializeUI()
        {
            // The Lorvino's thumbnail is shown shaded, with the warning icon as the small overlay
            // image.
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = true;
            SmallImage = new Uri("../Assets/Images/Dialog/warningIcon.png", UriKind.Relative);
            DialogTitle = translationManager.GetTranslation(Texts.LorvinoDownloadFailDialogTitle);
            FirstTextLine = translationManager.GetTranslation(Texts.LorvinoDownloadFailDialogTextLine1);
            SecondTextLine = translationManager.GetTranslation(Texts.LorvinoDownloadFailDialogTextLine2);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.TryAgain);

            IsFallbackButtonAvailable = true;
            // "Edit anyway" is offered only for a copy that is already downloaded and has
            // coediting off. Otherwise the button just closes.
            FallbackButtonText = lorvinoDescriptor.IsDownloaded && !lorvinoDescriptor.LorvinoState.IsCoeditEnabled
                                     ? translationManager.GetTranslation(Texts.EditAnyway)
                                     : translationManager.GetTranslation(Texts.Close);
        }

        public override LorvinoSyncFailureDialogResult CreateNewResult(CommonUserAction result)
        {
            // Only the Default (Try again) button requests a retry. The fallback button, whichever
            // label it carries, yields false.
            return new LorvinoSyncFailureDialogResult { IsRetrying = result == CommonUserAction.Default };
        }
    }
}
