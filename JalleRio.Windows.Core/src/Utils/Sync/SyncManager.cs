/*
 * Drives background synchronization of Lorvino descriptors and their sync commands. Processing
 * starts with a list sync through the descriptor sync manager; its completion or failure leads to
 * restarting command processing when online, or to idling on a five-minute timer when offline.
 * Three executors take commands from a shared list, while priority commands run directly and pause
 * the executors that are not running priority work until no priority command is left. Executor
 * activity updates a shared counter, which turns into a true/false status stream. Connection
 * changes, user exit or logout, and stop requests interrupt and resume this flow.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    /// <summary>
    /// Shared MEF creation policy gives one instance per container, so all callers share the same
    /// executors, counter and status stream.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SyncManager : ISyncManager
    {
        private const int ExecutorNo = 3;
        private const int SyncIntervalMinutes = 5;

        /// <summary>
        /// Derived from SyncIntervalMinutes; used both as the timer period and, through Skip(1), as
        /// the delay before the first timed sync.
        /// </summary>
        private readonly TimeSpan syncInterval;

        /// <summary>
        /// Set by StopProcessing and cleared by RestartProcessingAsync; priority result handlers
        /// poll it without blocking to skip their follow-up work while processing is stopped.
        /// </summary>
        private readonly ManualResetEvent resetRequested;
        private readonly Subject<bool> syncStatusChanged;

        private readonly ISyncCommandList syncCommandList;
        private readonly IStructuredLogging structuredLogging;
        private readonly ISyncCommandExecutor[] syncCommandExecutors;

        private readonly ISyncCommandManager syncCommandManager;
        private readonly ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
        private readonly IApplicationSettingsManager applicationSettingsManager;
        private readonly IFolderStore folderStore;
        private readonly IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly IProductCapabilities productCapabilities;

        private IDisposable syncTimer;
        private IDisposable connectionStateSubscription;
        private List<IDisposable> priorityResultSubscriptions;
        /// <summary>
        /// False until a descriptor list sync completes; it decides whether a reconnect downloads
        /// the list again or only uploads and restarts command processing.
        /// </summary>
        private bool isAnyLorvinoDescriptorDownloadFinished;
        /// <summary>
        /// Count of busy executors, changed only through Interlocked because executor callbacks may
        /// come from different threads.
        /// </summary>
        private int activeWorkerCount;

        public SyncManager(
            ISyncCommandList syncCommandList,
            IStructuredLogging structuredLogging,
            ISyncCommandManager syncCommandManager,
            ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager,
            IPreferencesDataStorage preferencesDataStorage,
            IConnectionHealthChecker connectionHealthChecker,
            ILorvinoDescriptorFilter lorvinoDescriptorFilter,
            IApplicationSettingsManager applicationSettingsManager,
            IDependencyContainer container,
            IFolderStore folderStore,
            IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover,
            ISchedulerHelper schedulerHelper,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            IProductCapabilities productCapabilities)
        {
            this.syncCommandList = syncCommandList;
            this.structuredLogging = structuredLogging;
            this.syncCommandManager = syncCommandManager;
            this.lorvinoDescriptorSyncManager = lorvinoDescriptorSyncManager;
            this.preferencesDataStorage = preferencesDataStorage;
            this.connectionHealthChecker = connectionHealthChecker;
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
            this.applicationSettingsManager = applicationSettingsManager;
            this.folderStore = folderStore;
            this.unneededRemoteLorvinoRemover = unneededRemoteLorvinoRemover;
            this.schedulerHelper = schedulerHelper;
            this.productCapabilities = productCapabilities;

            // The coordinator cancels the work it runs on exit or logout, which covers list syncs
            // and directly executed priority commands.
            localCancellationCoordinator = localCancellationCoordinatorFactory
                .GetLocalCancellationCoordinator(CancellationReason.Exit | CancellationReason.Logout);

            resetRequested = new ManualResetEvent(false);

            syncInterval = TimeSpan.FromMinutes(SyncIntervalMinutes);
            syncStatusChanged = new Subject<bool>();

            activeWorkerCount = 0;
            syncCommandExecutors = new ISyncCommandExecutor[ExecutorNo];
            for (var i = 0; i < syncCommandExecutors.Length; ++i)
            {
                // Each executor comes from the container, and its ActivityChanged events feed the
                // shared activity counter.
                syncCommandExecutors[i] = container.Get<ISyncCommandExecutor>();
                syncCommandExecutors[i].ActivityChanged.Subscribe(UpdateExecutorActivityStatus);
            }

            // A NoCommandAdded signal counts as an executor going idle, so an empty queue can turn
            // the status to inactive and start the timer.
            syncCommandManager.NoCommandAdded.Subscribe(_ =>
            {
                UpdateExecutorActivityStatus(false);
            });

            priorityResultSubscriptions = new List<IDisposable>();
        }

        /// <summary>
        /// DistinctUntilChanged stops repeated true or false values from reaching subscribers.
        /// </summary>
        public IObservable<bool> SyncStatusChanged => syncStatusChanged.DistinctUntilChanged();

        /// <summary>
        /// Returns true only when a sync begins at once. When offline it returns false and waits
        /// for a connection event.
        /// </summary>
        public bool StartProcessing()
        {
            if (productCapabilities.IsUploadBlocked)
            {
                return false;
            }

            isAnyLorvinoDescriptorDownloadFinished = false;

            if (connectionHealthChecker.IsOnline)
            {
                PerformSynchronization();
                return true;
            }

            SubscribeToConnectionStateChanges();
            return false;
        }

        /// <summary>
        /// Clearing resetRequested first lets priority result handlers act again. The folder store
        /// is synchronized before the command manager starts.
        /// </summary>
        public virtual async Task RestartProcessingAsync()
        {
            resetRequested.Reset();
            await folderStore.Synchronize();
            await syncCommandManager.Start();
        }

        /// <summary>
        /// Setting resetRequested after stopping makes priority commands that finish later skip
        /// resuming executors and updating the status.
        /// </summary>
        public virtual void StopProcessing()
        {
            StopSynchronizationTimer();
            syncCommandManager.Stop();
            resetRequested.Set();
        }

        /// <summary>
        /// The null check makes repeated calls harmless, so several paths can call this while only
        /// one subscription exists.
        /// </summary>
        public virtual void SubscribeToConnectionStateChanges()
        {
            if (connectionStateSubscription == null)
            {
                connectionStateSubscription = connectionHealthChecker.StatusChanged.Subscribe((isConnected) =>
                {
                    HandleConnectionStateChangeAsync(isConnected).Forget();
                });
            }
        }

        public virtual async Task HandleConnectionStateChangeAsync(bool isConnected)
        {
            // Connection changes are ignored while no user account is stored.
            if (preferencesDataStorage.UserAccount != null)
            {
                if (isConnected)
                {
                    UpdateSyncStatus(true);
                    // Before any list sync has completed, this requests download plus upload.
                    // After that it requests upload only, and queued commands restart at once.
                    StartLorvinoListSynchronization(!isAnyLorvinoDescriptorDownloadFinished);
                    if (isAnyLorvinoDescriptorDownloadFinished)
                    {
                        await RestartProcessingAsync();
                    }
                }
                else
                {
                    StopProcessing();
                }
            }
        }

        /// <summary>
        /// The first tick, at the last successful sync time (or now when there is none), is
        /// dropped. For example, with no stored time the first timed sync runs about five minutes
        /// later and then repeats every five minutes.
        /// </summary>
        public virtual void StartSynchronizationTimer()
        {
            StopSynchronizationTimer();

            syncTimer = Observable.Timer(preferencesDataStorage.LastSuccessfulSyncUtcTime ?? DateTime.UtcNow, syncInterval)
                .Skip(1)
                .Subscribe((_) =>
                {
                    PerformSynchronization();
                });
        }

        public virtual void StopSynchronizationTimer()
        {
            if (syncTimer != null)
            {
                syncTimer.Dispose();
                syncTimer = null;
            }
        }

        /// <summary>
        /// Stopping the timer first means a timer tick and a manual call cannot overlap, and the
        /// timer is started again only when the status becomes inactive.
        /// </summary>
        public void PerformSynchronization()
        {
            if (productCapabilities.IsUploadBlocked)
            {
                return;
            }

            StopSynchronizationTimer();
            UpdateSyncStatus(true);
            StartLorvinoListSynchronization(true);
        }

        public virtual void StartLorvinoListSynchronization(bool downloadLorvinoList)
        {
            // The Upload flag is always set, and Download is added only when requested.
            var syncMode = downloadLorvinoList ? LorvinoDescriptorSyncMode.Upload | LorvinoDescriptorSyncMode.Download : LorvinoDescriptorSyncMode.Upload;

            localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync((cancellationToken) =>
            {
                // Completion calls LorvinoListDownloaded whatever the mode. Errors go to
                // LorvinoListDownloadError.
                lorvinoDescriptorSyncManager.Synchronize(cancellationToken, syncMode)
                    .Subscribe(_ => { }, LorvinoListDownloadError, LorvinoListDownloaded);
            }).Forget();
        }

        /// <summary>
        /// Invalid ids do nothing. A valid id is removed from the queue, and the first executor
        /// running it is stopped and then resumed so it can take the next command.
        /// </summary>
        public async Task RestrictLorvinoFromSynchronizationAsync(Lid lid)
        {
            if (lid.IsValid())
            {
                syncCommandList.TryRemove(lid);

                var syncCommandExecutors = this.syncCommandExecutors;

                for (var i = 0; i < syncCommandExecutors.Length; i++)
                {
                    var currentExecutor = syncCommandExecutors[i];

                    if (currentExecutor.CommandInExecution?.LorvinoDescriptor.Lid == lid)
                    {
                        await currentExecutor.StopAsync();

                        currentExecutor.Resume();
                        break;
                    }
                }
            }
        }

        public async Task AddPrioritySynchronizationAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            if (productCapabilities.IsUploadBlocked)
            {
                return;
            }

            // A null descriptor is ignored, and the command is created as a priority command
            // before being queued.
            if (lorvinoDescriptor is object)
            {
                var command = await syncCommandManager.CreateCommandAsync(lorvinoDescriptor, isPriority: true);
                AddPriorityCommand(command);
            }
        }

        public virtual void AddPriorityCommand(ISyncCommand syncCommand)
        {
            if (productCapabilities.IsUploadBlocked)
            {
                return;
            }

            if (syncCommand == null)
            {
                return;
            }

            // When the list rejects the command, nothing else happens: no pausing, subscription or
            // execution.
            if (!syncCommandList.AddPriorityCommand(syncCommand))
            {
                return;
            }

            // A command an executor is already running is promoted in place and not started a
            // second time.
            if (ExecuteRunningCommandAsPriority(syncCommand.LorvinoDescriptor.Lid))
            {
                return;
            }

            PauseExecutorsIfNotPriority();
            // The subscription is made before execution starts so that the Finished event cannot
            // be missed.
            SubscribeToPriorityCommandResult(syncCommand);
            UpdateSyncStatus(true);

            // Priority commands run directly under the cancellation coordinator, not on one of the
            // executors.
            localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(syncCommand.ExecuteAsync);

            structuredLogging.Create(ActionLogFieldValues.StartPrioritySync, ObjectLogFieldValues.LorvinoDescriptor, TriggerLogFieldValues.Machine)
                .WithLorvinoIds(syncCommand.LorvinoDescriptor)
                .WithProcessId(syncCommand.ProcessId)
                .Log();
        }

        /// <summary>
        /// Returns true for the first executor whose current command matches the id; the
        /// subscription is made before the executor resumes as priority.
        /// </summary>
        public virtual bool ExecuteRunningCommandAsPriority(Lid lid)
        {
            foreach (var syncCommandExecutor in syncCommandExecutors)
            {
                if (syncCommandExecutor.CommandInExecution?.LorvinoDescriptor?.Lid == lid)
                {
                    SubscribeToPriorityCommandResult(syncCommandExecutor.CommandInExecution);
                    syncCommandExecutor.ResumeAsPriority();

                    return true;
                }
            }

            return false;
        }

        private void SubscribeToPriorityCommandResult(ISyncCommand syncCommand)
        {
            // Only a Finished event passing through TakeFirst triggers the follow-up steps.
            syncCommand.LorvinoDescriptor.LorvinoState.SyncEventChanged
                .TakeFirst((syncEvent) => syncEvent.Status == SyncStatus.Finished)
                .Subscribe((syncEvent) =>
                {
                    // The priority entry is removed first, even when processing has been stopped.
                    syncCommandList.TryRemovePriorityCommand(syncCommand.LorvinoDescriptor.Lid);

                    if (resetRequested.WaitOne(0))
                    {
                        return;
                    }

                    // A cancelled result leaves the regular queue entry in place. Otherwise the
                    // finish is logged only if an entry was actually removed.
                    if (syncEvent.Result != SyncResult.Cancelled && syncCommandList.TryRemove(syncCommand.LorvinoDescriptor.Lid))
                    {
                        structuredLogging.Create(ActionLogFieldValues.FinishPrioritySync, ObjectLogFieldValues.LorvinoDescriptor, TriggerLogFieldValues.Machine)
                            .WithLorvinoIds(syncCommand.LorvinoDescriptor)
                            .WithProcessId(syncCommand.ProcessId)
                            .Log();
                    }

                    // Paused executors resume only when the last priority command is done, and the
                    // status becomes inactive only if the whole queue is also empty.
                    if (!syncCommandList.IsAnyPriorityCommandQueued)
                    {
                        ResumeExecutors();

                        if (!syncCommandList.IsAnyCommandQueued)
                        {
                            UpdateSyncStatus(false);
                        }
                    }
                });
        }

        public virtual void PauseExecutorsIfNotPriority()
        {
            foreach (var syncCommandExecutor in syncCommandExecutors)
            {
                syncCommandExecutor.PauseIfNotPriority();
            }
        }

        public virtual void ResumeExecutors()
        {
            foreach (var syncCommandExecutor in syncCommandExecutors)
            {
                syncCommandExecutor.Resume();
            }
        }

        public virtual void UpdateExecutorActivityStatus(bool isActive)
        {
            var isSyncActive = true;

            if (isActive)
            {
                Interlocked.Increment(ref activeWorkerCount);
            }
            else
            {
                // Sync stays active while other workers are busy or priority work is queued. The
                // extra NoCommandAdded signal can push the count below zero: from 0 a decrement
                // gives -1, which reports inactive (unless priority work is queued) and is then
                // put back to 0.
                isSyncActive = Interlocked.Decrement(ref activeWorkerCount) > 0 || syncCommandList.IsAnyPriorityCommandQueued;
                Interlocked.CompareExchange(ref activeWorkerCount, 0, -1);
            }

            UpdateSyncStatus(isSyncActive);
        }

        /// <summary>
        /// A false value also restarts the periodic timer, so every transition to idle schedules
        /// the next sync.
        /// </summary>
        public virtual void UpdateSyncStatus(bool isActive)
        {
            if (isActive)
            {
                syncStatusChanged.OnNext(true);
                return;
            }

            syncStatusChanged.OnNext(false);
            StartSynchronizationTimer();
        }

        public virtual void SetDownloadablePrezis()
        {
            // The list order from the filter decides which descriptors count among the first ones.
            List<LorvinoDescriptor> syncedLorvinoDescriptors = lorvinoDescriptorFilter.GetSyncedLorvinoDescriptors();

            // For example, with a minimum of 3 and five synced descriptors whose values are null,
            // null, null, true, null, the first three become true, the fourth stays true and the
            // fifth becomes false.
            foreach (var lorvinoDescriptor in syncedLorvinoDescriptors.Take(applicationSettingsManager.ApplicationGeneralSettings.MinNoOfPrezisToKeepInSync))
            {
                lorvinoDescriptor.IsDownloadable = true;
            }

            // Only unset values become false, so values already set are kept.
            foreach (var lorvinoDescriptor in syncedLorvinoDescriptors.Where(p => !p.IsDownloadable.HasValue))
            {
                lorvinoDescriptor.IsDownloadable = false;
            }
        }

        /// <summary>
        /// Both branches subscribe to connection changes, so a later disconnect stops processing
        /// and a reconnect resumes it.
        /// </summary>
        public virtual async Task LorvinoDescriptorUpdateFinishedAsync()
        {
            if (connectionHealthChecker.IsOnline)
            {
                await RestartProcessingAsync();
                SubscribeToConnectionStateChanges();
            }
            else
            {
                // When offline, marking sync as inactive starts the timer so that a sync is tried
                // again later.
                UpdateSyncStatus(false);
                SubscribeToConnectionStateChanges();
            }
        }

        /// <summary>
        /// Looks only at the executors, so a priority command running directly is not reported
        /// here.
        /// </summary>
        public bool IsLorvinoSyncing(Lid lid) => syncCommandExecutors.Any(x => x.CommandInExecution?.LorvinoDescriptor?.Lid == lid);

        public virtual void LorvinoListDownloaded()
        {
            // The flag is set before the follow-up steps, so later reconnects use upload-only
            // mode.
            isAnyLorvinoDescriptorDownloadFinished = true;

            unneededRemoteLorvinoRemover.DeleteUnneededRemotePrezisAsync().Forget();
            SetDownloadablePrezis();
            LorvinoDescriptorUpdateFinishedAsync().Forget();
        }

        public void LorvinoListDownloadError(Exception error)
        {
            // Cancellation from exit or logout ends the flow quietly. Other errors continue as if
            // the update finished, but skip the removal and downloadable marking.
            if (!error.IsCanceledException())
            {
                LorvinoDescriptorUpdateFinishedAsync().Forget();
            }
        }
    }
}
