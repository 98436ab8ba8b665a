/*
 * Runs one upload or download sync for a descriptor as a template method: ExecuteAsync stores the
 * token, logs the start, blocks while paused, reports 0% progress, then calls the subclass's
 * RunSyncProcessAsync. Cancellation, SyncProcessException and any other exception each call
 * Rollback and write a matching log entry. Every outcome ends with a SyncEvent carrying the
 * result. Pause and Resume toggle a shared ManualResetEventSlim, which the wait and progress
 * methods read so subclasses can honor pausing between steps.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public abstract class SyncCommandBase : ISyncCommand
    {
        protected const int RetryNumber = 5;

        protected const int StartProgressPercentage = 0;
        protected const int FinishProgressPercentage = 100;

        private readonly LorvinoDescriptor lorvinoDescriptor;
        private readonly ILorvinoSyncUtility syncUtility;
        private readonly SyncLogCoordinator logCoordinator;

        /// <summary>
        /// Set means running and reset means paused; it starts set so a new command runs without
        /// waiting.
        /// </summary>
        private readonly ManualResetEventSlim enabledState;
        private readonly SyncResult failedSyncResult;
        /// <summary>
        /// Assigned only in ExecuteAsync; before that it is the default token, which can never be
        /// canceled.
        /// </summary>
        private CancellationToken cancellationToken;

        public abstract Task RunSyncProcessAsync();
        public abstract Task Rollback();

        public SyncCommandBase(IStructuredLogging structuredLogging,
            IKeyGenerator keyGenerator,
            ILorvinoSyncUtility syncUtility,
            LorvinoDescriptor lorvinoDescriptor,
            SyncAction syncAction, TriggerLogFieldValues triggerFieldValue = TriggerLogFieldValues.Unrecognized, bool logUploadType = false)
        {
            this.lorvinoDescriptor = lorvinoDescriptor ?? throw new ArgumentNullException(nameof(lorvinoDescriptor));

            // Only these two actions are accepted because failedSyncResult needs a matching
            // failure value.
            if (syncAction != SyncAction.Download && syncAction != SyncAction.Upload)
            {
                throw new ArgumentException($"Unsupported SyncAction: {syncAction}");
            }

            failedSyncResult = syncAction == SyncAction.Download ? SyncResult.DownloadFailed : SyncResult.UploadFailed;

            this.syncUtility = syncUtility;
            logCoordinator = new SyncLogCoordinator(structuredLogging, keyGenerator, lorvinoDescriptor, syncAction, triggerFieldValue, logUploadType);
            enabledState = new ManualResetEventSlim(true);
        }

        public virtual CancellationToken CancellationToken => cancellationToken;

        public LorvinoDescriptor LorvinoDescriptor => lorvinoDescriptor;

        public ISyncLogCoordinator LogCoordinator => logCoordinator;

        public string ProcessId => logCoordinator.ProcessId;

        public SyncAction Action => logCoordinator.Action;

        /// <summary>
        /// Wait(0) returns at once: true when set, so IsPaused is true exactly while the event is
        /// reset.
        /// </summary>
        public bool IsPaused => !enabledState.Wait(0);

        public async Task<SyncResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            this.cancellationToken = cancellationToken;

            SyncResult result = SyncResult.Succeeded;

            try
            {
                logCoordinator.LogSynchronizationStarted();

                await WaitUntilEnabledOrCanceledAsync();

                NotifyProgressIfNotCancelledNorPaused(StartProgressPercentage);

                await RunSyncProcessAsync();

                logCoordinator.LogSynchronizationSucceeded();
                // The final 100% is signaled directly, skipping the pause check.
                LorvinoDescriptor.LorvinoState.SignalSyncProgress(FinishProgressPercentage);
            }
            catch (OperationCanceledException)
            {
                // The catch order matters: cancellations and SyncProcessException must be caught
                // before Exception, or they would be reported with the generic failedSyncResult.
                result = SyncResult.Cancelled;

                // If Rollback itself throws, that exception leaves ExecuteAsync, but the finally
                // block still signals the result assigned above.
                await Rollback();

                logCoordinator.LogSynchronizationCancelled();
            }
            catch (SyncProcessException syncProcessException)
            {
                result = syncProcessException.Result;

                await Rollback();

                if (result == SyncResult.UploadFailedBecauseOfConflict)
                {
                    logCoordinator.LogSynchronizationFailedBecauseOfConflict();
                }
                else
                {
                    logCoordinator.LogSynchronizationFailed(syncProcessException);
                }
            }
            catch (Exception exception)
            {
                result = failedSyncResult;

                await Rollback();

                logCoordinator.LogSynchronizationFailed(exception);
            }
            finally
            {
                // Runs on every path, so listeners receive the result event even when Rollback
                // fails.
                LorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(Action, result));
            }

            return result;
        }

        public void Pause()
        {
            enabledState.Reset();

            LorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(action: Action, status: SyncStatus.InLine));
        }

        public void Resume()
        {
            // Read before Set, since afterwards IsPaused is always false. Loading is signaled only
            // when leaving a paused state, so resuming a running command emits nothing.
            var isPaused = IsPaused;

            enabledState.Set();

            if (isPaused)
            {
                LorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(action: Action, status: SyncStatus.Loading));
            }
        }

        public void SetCurrentStep(SyncStep step)
        {
            LogCoordinator.SetCurrentStep(step);
        }

        public async Task WaitUntilEnabledOrCanceledAsync()
        {
            // Wait blocks a thread, so it runs on the thread pool. If the token is canceled during
            // the wait, it throws OperationCanceledException, which ExecuteAsync turns into
            // Cancelled.
            await Task.Run(() => enabledState.Wait(CancellationToken));
        }

        public virtual SyncProcessException ThrowsCancelledOrCreateSyncFailedException()
        {
            // Throws when canceled. Otherwise it returns the exception without throwing it, and
            // the caller must throw it. For a download that is not canceled, the result is
            // DownloadFailed.
            CancellationToken.ThrowIfCancellationRequested();

            return new SyncProcessException(failedSyncResult);
        }

        protected void NotifyProgressIfNotCancelledNorPaused(double progress)
        {
            // Cancellation is checked even while paused. Progress and Loading are suppressed while
            // paused so the InLine status set by Pause stays visible.
            CancellationToken.ThrowIfCancellationRequested();

            if (!IsPaused)
            {
                LorvinoDescriptor.LorvinoState.SignalSyncProgress(progress);
                LorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(action: Action, status: SyncStatus.Loading));
            }
        }
    }
}
