/*
 * Builds sync commands from the downloadable descriptors and feeds them into the shared
 * ISyncCommandList. Start walks the descriptors once, skipping deleted ones. Each descriptor is
 * turned into a download or upload command according to the subclass's DetermineSyncActionAsync.
 * Stop sets a flag that ends the walk at the next descriptor and empties the list. When a walk
 * queues nothing, NoCommandAdded fires once.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public abstract class SyncCommandManager : ISyncCommandManager
    {
        /// <summary>
        /// Set by Stop and reset by Start. It is polled without waiting between descriptors, so a
        /// Stop during an await only takes effect before the next descriptor.
        /// </summary>
        private readonly ManualResetEvent resetRequested = new ManualResetEvent(false);
        private readonly Subject<Unit> noCommandAdded = new Subject<Unit>();
        private readonly ISyncCommandList syncCommandList;
        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
        private readonly IStructuredLogging structuredLogging;
        private readonly IChildWindowStatusMonitor childWindowStatusMonitor;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IObjectFactory syncCommandFactory;

        /// <summary>
        /// Decides per descriptor whether it needs no action, a download, an upload, or is in
        /// conflict. CreateCommandAsync relies on this value.
        /// </summary>
        public abstract Task<SyncAction> DetermineSyncActionAsync(LorvinoDescriptor lorvinoDescriptor);

        public SyncCommandManager(ISyncCommandList syncCommandList, ILorvinoDescriptorFilter lorvinoDescriptorFilter, IStructuredLogging structuredLogging, IChildWindowStatusMonitor childWindowStatusMonitor, ILorvinoStore lorvinoStore, IObjectFactory syncCommandFactory)
        {
            this.syncCommandList = syncCommandList;
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
            this.structuredLogging = structuredLogging;
            this.childWindowStatusMonitor = childWindowStatusMonitor;
            this.lorvinoStore = lorvinoStore;
            this.syncCommandFactory = syncCommandFactory;
        }

        public IObservable<Unit> NoCommandAdded
        {
            get { return noCommandAdded; }
        }

        /// <summary>
        /// Reset must come before the walk. Otherwise a Stop from an earlier run would end this
        /// walk immediately.
        /// </summary>
        public async Task Start()
        {
            resetRequested.Reset();
            await CreateCommandsFromLorvinoDescriptors();
        }

        /// <summary>
        /// Clearing the list also publishes a count of 0 through the list's count observable.
        /// </summary>
        public void Stop()
        {
            resetRequested.Set();
            syncCommandList.Clear();
        }

        private async Task CreateCommandsFromLorvinoDescriptors()
        {
            var commandAdded = false;

            var lorvinoDescriptors = lorvinoDescriptorFilter.GetDownloadableLorvinoDescriptors();
            if (lorvinoDescriptors != null)
            {
                foreach (var lorvinoDescriptor in lorvinoDescriptors)
                {
                    // A zero timeout only tests the event's state and never blocks.
                    if (resetRequested.WaitOne(0))
                    {
                        break;
                    }

                    if (!lorvinoDescriptor.IsDeleted)
                    {
                        // The non-short-circuit `|` evaluates both operands, so
                        // EnqueueLorvinoAsync still runs for every descriptor after one has
                        // succeeded.
                        commandAdded = commandAdded | await EnqueueLorvinoAsync(lorvinoDescriptor);
                    }
                }
            }

            // This also fires when the descriptor list is null, when it is empty, or when Stop
            // ends the walk before anything was queued.
            if (!commandAdded)
            {
                noCommandAdded.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Blocks queueing while an editor is open for the descriptor's Lid.
        /// </summary>
        public virtual Task<bool> CanLorvinoBeAddedToQueue(LorvinoDescriptor lorvinoDescriptor)
        {
            return Task.FromResult(!childWindowStatusMonitor.IsEditorOpened(lorvinoDescriptor.Lid));
        }

        /// <summary>
        /// The command is created before the editor check. Events signalled and start log entries
        /// written during creation therefore happen even when the command is then not queued. It
        /// returns false when creation yields null, the editor is open, or the Lid is already
        /// queued.
        /// </summary>
        public virtual async Task<bool> EnqueueLorvinoAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            var command = await CreateCommandAsync(lorvinoDescriptor, false);
            if (command != null)
            {
                if (!await CanLorvinoBeAddedToQueue(lorvinoDescriptor))
                {
                    return false;
                }

                return syncCommandList.TryEnqueue(command);
            }

            return false;
        }

        /// <summary>
        /// The None and Conflict cases signal their result on the descriptor state and return null.
        /// isPriority only affects the trigger type logged for downloads. Any other action value
        /// throws NotImplementedException.
        /// </summary>
        public virtual async Task<ISyncCommand> CreateCommandAsync(LorvinoDescriptor lorvinoDescriptor, bool isPriority)
        {
            var syncAction = await DetermineSyncActionAsync(lorvinoDescriptor);

            switch (syncAction)
            {
                case SyncAction.None:
                    lorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(SyncAction.None, SyncResult.None));
                    return null;
                case SyncAction.Download:
                    return CreateDownloadCommand(lorvinoDescriptor, isPriority);
                case SyncAction.Upload:
                    return CreateUploadCommand(lorvinoDescriptor);
                case SyncAction.Conflict:
                    lorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(SyncAction.Conflict, SyncResult.UploadFailedBecauseOfConflict));
                    return null;
                default:
                    throw new NotImplementedException(string.Format("SyncAction.{0} is not handled!", syncAction)); 
            }
        }

        /// <summary>
        /// Logs the start entry with trigger Wanted for priority and TimerSync otherwise. It reads
        /// the new command's ProcessId, so the factory must return a non-null command.
        /// </summary>
        public virtual ISyncCommand CreateDownloadCommand(LorvinoDescriptor lorvinoDescriptor, bool isPriority)
        {
            var command = syncCommandFactory.CreateDownloadCommand(lorvinoDescriptor);

            structuredLogging.Create(ActionLogFieldValues.Started, ObjectLogFieldValues.LorvinoFile, TriggerLogFieldValues.Sync)
                                  .WithLorvinoIds(lorvinoDescriptor)
                                  .WithSyncJobType(SyncJobTypeLogFiledValues.Download)
                                  .WithSyncTriggerType(isPriority ? SyncTriggerTypeLogFieldValues.Wanted : SyncTriggerTypeLogFieldValues.TimerSync)
                                  .WithProcessId(command.ProcessId)
                                  .Log();
            return command;
        }

        /// <summary>
        /// Upload entries are always logged with trigger Wanted, whatever isPriority was passed to
        /// CreateCommandAsync.
        /// </summary>
        public virtual ISyncCommand CreateUploadCommand(LorvinoDescriptor lorvinoDescriptor)
        {
            var command = syncCommandFactory.CreateUploadCommand(lorvinoDescriptor, false);

            structuredLogging.Create(ActionLogFieldValues.Started, ObjectLogFieldValues.LorvinoFile, TriggerLogFieldValues.Sync)
                                  .WithLorvinoIds(lorvinoDescriptor)
                                  .WithSyncJobType(SyncJobTypeLogFiledValues.Upload)
                                  .WithSyncTriggerType(SyncTriggerTypeLogFieldValues.Wanted)
                                  .WithProcessId(command.ProcessId)
                                  .Log();
            return command;
        }
    }
}
