/*
 * Decides for each descriptor whether syncing should upload, download, report a conflict or do
 * nothing. It compares the content hash with the uploaded hash, and the synced version with the
 * online version. All other sync behaviour comes from the base SyncCommandManager, which the
 * constructor hands every dependency to unchanged.
 */
namespace NorbeTia.Utils.Sync
{
    using JalleRio.Windows.Common.Factory;
    using JalleRio.Windows.Common.Logging;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Interfaces.Lorvino;
    using JalleRio.Windows.Core.Interfaces.Sync;
    using JalleRio.Windows.Core.Models.Lorvino;
    using JalleRio.Windows.Core.Models.Sync;
    using JalleRio.Windows.Core.Utils.Sync;
    using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
    using System.Threading.Tasks;

    public class CoreSyncCommandManager : SyncCommandManager
    {
        public CoreSyncCommandManager(
            ISyncCommandList syncCommandList,
            ILorvinoDescriptorFilter lorvinoDescriptorFilter,
            IStructuredLogging structuredLogging,
            IChildWindowStatusMonitor editorStatusMonitor,
            ILorvinoStore lorvinoStore,
            IObjectFactory objectFactory)
            : base(syncCommandList, lorvinoDescriptorFilter, structuredLogging, editorStatusMonitor, lorvinoStore, objectFactory)
        {
            //empty
        }

        /// <summary>
        /// Returns a completed task, because the decision needs no awaiting and depends only on
        /// fields of the descriptor.
        /// </summary>
        public override Task<SyncAction> DetermineSyncActionAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // A descriptor for which IsLocal() holds never syncs, whatever its hashes or versions.
            if (lorvinoDescriptor.IsLocal())
            {
                return Task.FromResult(SyncAction.None);
            }

            // Any difference between the current hash and the last uploaded hash counts as local
            // modification.
            var isContentModified = lorvinoDescriptor.Hash != lorvinoDescriptor.UploadedHash;
            // Outside the IsCurrentlyLocal case, a missing SyncedVersion counts as behind, as does
            // one below OnlineVersion. For example, synced version 3 against online version 5 is
            // advanced, while 5 against 5 is not.
            var isOnlineVersionAdvanced = !lorvinoDescriptor.IsCurrentlyLocal() &&
                                          !(lorvinoDescriptor.SyncedVersion.HasValue &&
                                            lorvinoDescriptor.SyncedVersion.Value >= lorvinoDescriptor.OnlineVersion);

            // Checked before the single cases so that changes on both sides give Conflict rather
            // than Upload or Download.
            if (isContentModified && isOnlineVersionAdvanced)
            {
                return Task.FromResult(SyncAction.Conflict);
            }

            if (isContentModified)
            {
                return Task.FromResult(SyncAction.Upload);
            }

            if (isOnlineVersionAdvanced)
            {
                return Task.FromResult(SyncAction.Download);
            }

            return Task.FromResult(SyncAction.None);
        }
    }
}
