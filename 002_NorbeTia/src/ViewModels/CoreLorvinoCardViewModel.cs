using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.ViewModels
{
    /// <summary>
    /// Card for a presentation: hides the commentable and discoverable labels and reports when the
    /// downloaded copy is out of date.
    /// </summary>
    public class CoreLorvinoCardViewModel : LorvinoCardViewModel
    {
        public CoreLorvinoCardViewModel(LorvinoDescriptor lorvinoDescriptor, ILorvinoThumbnailLoader lorvinoThumbnailLoader, IPermissionHandler permissionHandler, IHomeScreenLoggingHelper homeScreenLoggingHelper, ICustomIntervalFormatter customIntervalFormatter, IConnectionHealthChecker connectionHealthChecker, ISyncManager syncManager, IEditorStatusMonitor editorStatusMonitor, ITranslationManager translationManager, ILocalizationManager localizationManager, IFolderStore folderStore, ISchedulerHelper schedulerHelper)
            : base(lorvinoDescriptor, lorvinoThumbnailLoader, permissionHandler, homeScreenLoggingHelper, customIntervalFormatter, connectionHealthChecker, syncManager, editorStatusMonitor, translationManager, localizationManager, folderStore, schedulerHelper)
        {
        }

        public override bool IsOlderVersionDownloaded
        {
            get
            {
                uint? syncedVersion = LorvinoDescriptor.SyncedVersion;
                uint onlineVersion = LorvinoDescriptor.OnlineVersion;

                // A null synced version makes the lifted comparison false, so a card that was
                // never synced is not shown as older. For example, synced 3 and online 5 gives
                // true, unless it is syncing or not downloaded.
                return syncedVersion < onlineVersion && !IsSyncing && LorvinoDescriptor.IsDownloaded;
            }
        }

        public override bool IsJustCommentable
        {
            get { return false; }
        }

        public override bool IsDiscoverableLablelVisible
        {
            get { return false; }
        }
    }
}
