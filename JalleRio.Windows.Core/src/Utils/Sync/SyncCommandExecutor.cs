/*
 * Runs queued sync commands one at a time on a scheduled task, with only one loop running at once,
 * and lets callers pause, resume, prioritise and stop the work. New commands, sampled at most once
 * per second, start the loop unless a priority command is queued. The loop dequeues a command,
 * logs it, and executes it with a token linked from the executor's own source and the
 * coordinator's token. It removes the command from the list when execution finishes. Pause and
 * resume act through a shared event and are also forwarded to the executing command.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync {
    [SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
    public class SyncCommandExecutor : ISyncCommandExecutor {
        #region Constructors and Destructors

        public SyncCommandExecutor(
            ISyncCommandList syncCommandList, IStructuredLogging structuredLogging, ISchedulerHelper schedulerHelper,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            ISingleExecutor singleExecutor) {
            this.syncCommandList = syncCommandList;
            this.structuredLogging = structuredLogging;
            this.schedulerHelper = schedulerHelper;
            this.singleExecutor = singleExecutor;
            // The coordinator reacts to exit, logout and connection changes; its token is linked
            // into the loop, so any of these ends the current command and the loop.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(
                CancellationReason.Exit | CancellationReason.Logout
                | CancellationReason.ConnectionChanged);
            isPriority = false;
            cancellationTokenSource = new CancellationTokenSource();
            activitySubject = new Subject<bool>();
            pauseRequested = new ManualResetEvent(false);
            // Subscribing here means commands added later start the loop without any explicit
            // call.
            SubscribeToCommandStream();
        }

        #endregion

        #region Public Properties

        public IObservable<bool> ActivityChanged { get { return singleExecutor.StatusChanged.Skip(1); } }

        /// <summary>
        /// WaitOne(0) checks the event without blocking; a set event means a pause was requested.
        /// </summary>
        public virtual bool IsPaused { get { return pauseRequested.WaitOne(0); } }

        /// <summary>
        /// Null between commands and while idle, so Pause and Resume calls on it are guarded.
        /// </summary>
        public ISyncCommand CommandInExecution { get; private set; }

        #endregion

        #region Public Methods and Operators

        public void Start() {
            // If the executor is already held, the running loop keeps dequeuing until the list is
            // empty, so newly added commands are still picked up.
            if (!singleExecutor.TryToAcquire()) {
                return;
            }

            // A fresh start clears any leftover pause request and priority state.
            pauseRequested.Reset();
            isPriority = false;

            schedulerHelper.ScheduleTaskToRun(DoWorkAsync);
        }

        public async Task StopAsync() {
            // The cancelled token is also passed to the executing command, so it can stop mid-run.
            cancellationTokenSource.Cancel();
            // Completes once the executor reports not running, which follows Release in
            // DoWorkAsync.
            await singleExecutor.StatusChanged.TakeFirst(running => !running)
                .LastAsync();

            // A cancelled source cannot be reset; without this replacement, every later loop would
            // stop at once.
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// While a command runs as priority, pause requests are ignored until that command
        /// finishes.
        /// </summary>
        public void PauseIfNotPriority() {
            if (isPriority) {
                return;
            }

            pauseRequested.Set();
            CommandInExecution?.Pause();
        }

        public void Resume() {
            pauseRequested.Reset();

            var command = CommandInExecution;
            // With no command running, the loop may have ended, so Resume starts it again.
            if (command != null) {
                command.Resume();
                return;
            }

            Start();
        }

        public void ResumeAsPriority() {
            // Setting the flag first makes later PauseIfNotPriority calls return early;
            // pauseRequested is left as is.
            isPriority = true;
            CommandInExecution?.Resume();
        }

        public virtual async Task DoWorkAsync() {
            await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(DoWorkAsync);
            // Released only after the coordinator returns, so Start cannot launch a second loop
            // beforehand.
            singleExecutor.Release();
        }

        public async Task DoWorkAsync(CancellationToken cancellationToken) {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                cancellationTokenSource.Token,
                cancellationToken)) {
                while (!linkedTokenSource.IsCancellationRequested) {
                    CommandInExecution = syncCommandList.TryDequeue();
                    if (CommandInExecution == null) {
                        break;
                    }

                    // If a pause was requested with no command running, the next dequeued command
                    // is paused before it executes.
                    if (IsPaused) {
                        CommandInExecution.Pause();
                    }

                    // Checked again after dequeuing so a stop during the dequeue skips logging and
                    // execution.
                    if (linkedTokenSource.IsCancellationRequested) {
                        break;
                    }

                    structuredLogging.Create(ActionLogFieldValues.Execute, ObjectLogFieldValues.Syncjob, TriggerLogFieldValues.Sync)
                        .WithLorvinoIds(CommandInExecution.LorvinoDescriptor)
                        .WithDetailedLorvinoInfo(CommandInExecution.LorvinoDescriptor)
                        .WithProcessId(CommandInExecution.ProcessId)
                        .Log();

                    await CommandInExecution.ExecuteAsync(linkedTokenSource.Token);
                    // The command is removed by its Lid only after ExecuteAsync completes.
                    syncCommandList.TryRemove(CommandInExecution.LorvinoDescriptor.Lid);
                    CommandInExecution = null;
                    // Priority lasts for a single command.
                    isPriority = false;
                }
            }

            pauseRequested.Reset();
        }

        #endregion

        #region Methods

        private void SubscribeToCommandStream() {
            // Sample passes on at most one notification per second, so a burst of added commands
            // leads to a single Start call.
            syncCommandList.CommandAdded.Sample(TimeSpan.FromSeconds(1), schedulerHelper.TimerScheduler)
                .Subscribe(_ => {
                    if (!syncCommandList.IsAnyPriorityCommandQueued) {
                        Start();
                    }
                });
        }

        #endregion

        private const Int32 Stopped = 0;

        private const Int32 Started = 1;

        private readonly ISyncCommandList syncCommandList;

        private readonly IStructuredLogging structuredLogging;

        private readonly ISchedulerHelper schedulerHelper;

        private readonly ILocalCancellationCoordinator localCancellationCoordinator;

        private readonly ISingleExecutor singleExecutor;

        private readonly Subject<Boolean> activitySubject;

        private readonly ManualResetEvent pauseRequested;

        private Boolean isPriority;

        private CancellationTokenSource cancellationTokenSource;
    }
}
