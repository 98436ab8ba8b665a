/*
 * View model contract for one card, merging IDisposable with the status, progress, selection,
 * renaming and descriptor interfaces. Apart from LorvinoCardThumbnailUri, IsVisible,
 * IsMoveToSyncedEnabled and the inherited members, its own properties are read-only.
 * IObjectFactory.CreateLorvinoCard builds instances from a LorvinoDescriptor, and no MEF export is
 * declared here.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ILorvinoCardViewModel : IDisposable, IPresentationStatusViewModel, IExportStatusViewModel, IProgressViewModel,
        IImportStatusViewModel, ISelectableViewModel, ILorvinoDescriptorContainer, IRenamableViewModel, IRenamable
    {
        bool IsOlderVersionDownloaded { get; }
        SyncAction SyncAction { get; }
        SyncStatus SyncStatus { get; }
        SyncResult SyncResult { get; }
        bool IsDownloaded { get; }
        Uri LorvinoCardThumbnailUri { get; set; }
        bool IsPresentable { get; }
        bool IsEditorOpened { get; }
        bool IsVisible { get; set; }
        bool IsMoveToSyncedEnabled { get; set; }
        DateTime LastModifiedAt { get; }
        string AutomationId { get; }
        /// <summary>
        /// The fade transition has two awaitable steps, while ResetFadeTransition returns
        /// synchronously.
        /// </summary>
        Task StartFadeTransitionAsync();
        Task FinishFadeTransitionAsync();
        void ResetFadeTransition();
        void UpdateLocalizedTexts();
        bool IsPrivacyEditable { get; }
        bool IsPrivacyEnabled { get; }
        bool IsDiscoverableLabelVisible { get; }
        void SetContextMenuVisible(bool visible);
        bool IsRealLorvinoCard { get; }
    }
}
