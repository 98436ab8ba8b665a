/*
 * Adjusts the presentation card for this app. A card counts as holding an older download only when
 * a synced version exists, that version is below the online one, the presentation is on disk and
 * no sync is running. The context-menu flag is kept as local state and raises change notification.
 * The comment-only mode and the discoverable label are switched off for every card.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace NorbeTia.ViewModels
{
    public class CoreLorvinoCardViewModel : LorvinoCardViewModel
    {
        public CoreLorvinoCardViewModel(LorvinoDescriptor lorvinoDescriptor, ILorvinoThumbnailLoader lorvinoThumbnailLoader, IPermissionHandler permissionHandler, IStructuredLogging structuredLogging, ICustomIntervalFormatter customIntervalFormatter, IConnectionHealthChecker connectionHealthChecker, ISyncManager syncManager, IChildWindowStatusMonitor childWindowStatusMonitor, I18n i18n, ILocalizationManager localizationManager, IFolderStore folderStore, ISchedulerHelper schedulerHelper, ILocalCancellationCoordinator cancellationCoordinatorForLogoutAndExit, IProductCapabilities productCapabilities)
            : base(lorvinoDescriptor, lorvinoThumbnailLoader, permissionHandler, structuredLogging, customIntervalFormatter, connectionHealthChecker, syncManager, childWindowStatusMonitor, i18n, localizationManager, folderStore, schedulerHelper, cancellationCoordinatorForLogoutAndExit, productCapabilities)
        {
        }

        public override bool IsOlderVersionDownloaded
        {
            get
            {
                // Nullable: a presentation that was never synced has no version here.
                uint? syncedVersion = LorvinoDescriptor.SyncedVersion;
                uint onlineVersion = LorvinoDescriptor.OnlineVersion;

                // This is a lifted comparison, so a null synced version makes it false and
                // never-synced cards are not flagged. With synced 3 against online 5, not syncing
                // and downloaded, the result is true; with online 3 it is false.
                return syncedVersion < onlineVersion && !IsSyncing && LorvinoDescriptor.IsDownloaded;
            }
        }

        private bool isContextMenuVisible;

        public override bool IsContextMenuVisible
        {
            get { return isContextMenuVisible; }
            set
            {
                // Equal writes are skipped, so no change event fires when the value did not
                // change.
                if (isContextMenuVisible == value) return;
                isContextMenuVisible = value;
                NotifyOfPropertyChange(() => IsContextMenuVisible);
            }
        }

        public override bool IsJustCommentable
        {
            get { return false; }
        }

        public override bool IsDiscoverableLabelVisible
        {
            get { return false; }
        }
    }
}
