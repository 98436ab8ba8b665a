/*
 * Runs the shutdown sequence when the app exits. Exit always shuts down the CEF runtime on the UI
 * thread and, if the updater started the shutdown, schedules its post-shutdown action. Only when
 * startup had finished does it first run PrepareApplicationToExit. That step stops authentication
 * and log capture and saves preferences on the calling thread, while an ordered chain of saving,
 * cancelling, disposing and log sending runs on the thread pool, waited on for at most
 * ApplicationExitTimeout.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Desktop.Utils.App
{
    /// <summary>
    /// Shared creation policy makes BootstrapperConfigurator register this class as a singleton for
    /// its services.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ApplicationFinalizer : IApplicationFinalizer
    {
        /// <summary>
        /// Milliseconds Exit waits for the background chain, so up to five seconds.
        /// </summary>
        public const int ApplicationExitTimeout = 5000;
        private readonly ICefRuntime cefRuntime;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IHsLoggerHandler hsLoggerHandler;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IMainShellViewModel mainShellViewModel;
        private readonly IUserAuthenticator userAuthenticator;
        private readonly ILoggingManager loggingManager;
        private readonly IGlobalCancellationCoordinator globalCancellationCoordinator;
        private readonly IStructuredLogging structuredLogging;
        private readonly IAutoUpdateManager autoUpdaterManager;
        private readonly IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus;
        private readonly IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover;

        public ApplicationFinalizer(ICefRuntime cefRuntime,
                                    IPreferencesDataStorage preferencesDataStorage,
                                    IHsLoggerHandler hsLoggerHandler,
                                    ILorvinoStore lorvinoStore,
                                    IConnectionHealthChecker connectionHealthChecker,
                                    IMainShellViewModel mainShellViewModel,
                                    IUserAuthenticator userAuthenticator,
                                    ILoggingManager loggingManager,
                                    IGlobalCancellationCoordinator globalCancellationCoordinator,
                                    IStructuredLogging structuredLogging,
                                    IAutoUpdateManager autoUpdaterManager,
                                    IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus,
                                    IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover)
        {
            this.cefRuntime = cefRuntime;
            this.preferencesDataStorage = preferencesDataStorage;
            this.hsLoggerHandler = hsLoggerHandler;
            this.lorvinoStore = lorvinoStore;
            this.connectionHealthChecker = connectionHealthChecker;
            this.mainShellViewModel = mainShellViewModel;
            this.userAuthenticator = userAuthenticator;
            this.loggingManager = loggingManager;
            this.globalCancellationCoordinator = globalCancellationCoordinator;
            this.structuredLogging = structuredLogging;
            this.autoUpdaterManager = autoUpdaterManager;
            this.userLorvinoFirstLoadingStatus = userLorvinoFirstLoadingStatus;
            this.unneededRemoteLorvinoRemover = unneededRemoteLorvinoRemover;
        }

        /// <summary>
        /// The finally block runs even when preparation throws, so CEF still shuts down and an
        /// updater-initiated exit still schedules its action before the exception reaches the
        /// caller.
        /// </summary>
        public virtual void Exit(bool wasAppInitialized)
        {
            try
            {
                if (wasAppInitialized)
                {
                    PrepareApplicationToExit();
                }
            }
            finally
            {
                ShutdownCef();

                if (autoUpdaterManager.IsShutdownInitiatedByUpdater)
                {
                    autoUpdaterManager.ScheduleUpdateActionAfterShutdown();
                }
            }
        }

        public virtual void PrepareApplicationToExit()
        {
            // These two run synchronously before the background chain starts.
            userAuthenticator.Dispose();
            FinalizeHsLoggerHandler();

            // Steps inside run strictly in order: user data is saved before global cancellation,
            // and remaining logs are sent after the logging manager is disposed and before the
            // health checker stops.
            var asyncTasks = Task.Run(async () =>
            {
                await SaveUserData();
                autoUpdaterManager.Dispose();
                await globalCancellationCoordinator.CancelAsync(CancellationReason.Exit);
                mainShellViewModel.Dispose();
                userLorvinoFirstLoadingStatus.Dispose();
                loggingManager.Dispose();
                await SendRemainingLogs();
                await StopConnectionHeathChecker();
                unneededRemoteLorvinoRemover.Dispose();
            });

            // Runs on the calling thread while the chain above may still be running.
            FinalizeProcessHandler();

            WaitForAsyncTasksWithTimeout(asyncTasks);
        }

        public virtual void ShutdownCef()
        {
            // Execute.OnUIThread invokes synchronously, so Exit returns only after CEF shutdown
            // has run on the UI thread.
            Execute.OnUIThread(() =>
            {
                cefRuntime.ShutDownExclusively();
            });
        }

        /// <summary>
        /// A timeout is only logged and the chain is left running; if the chain faulted, Wait
        /// rethrows its error as an AggregateException.
        /// </summary>
        private void WaitForAsyncTasksWithTimeout(Task asyncTasks)
        {
            if (!(asyncTasks.Wait(ApplicationExitTimeout)))
            {
                structuredLogging.Log(ActionLogFieldValues.Exit, ObjectLogFieldValues.Application, TriggerLogFieldValues.ApplicationExitTimeout);
            }
        }

        private void FinalizeProcessHandler()
        {
            preferencesDataStorage.SaveUserPreferences();
        }

        private void FinalizeHsLoggerHandler()
        {
            hsLoggerHandler.Stop();
        }

        private async Task SendRemainingLogs()
        {
            await hsLoggerHandler.SendLogs();
        }

        private async Task SaveUserData()
        {
            // Descriptors and the remover's list are saved only when preferences hold a user
            // account.
            if (preferencesDataStorage.UserAccount != null)
            {
                await lorvinoStore.SaveLorvinoDescriptors();
                unneededRemoteLorvinoRemover.SaveList();
            }
        }

        private async Task StopConnectionHeathChecker()
        {
            await connectionHealthChecker.Stop();
        }
    }
}
