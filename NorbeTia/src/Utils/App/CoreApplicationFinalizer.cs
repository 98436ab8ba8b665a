/*
 * Adds one step to the shared shutdown handling: starting an updater that has already been
 * downloaded. The same auto-updater manager object goes to the base constructor and is also kept
 * here, so the base handling and ScheduleUpdateActionAfterShutdown act on one instance. Nothing in
 * this class calls ScheduleUpdateActionAfterShutdown, so its callers decide when it runs during
 * shutdown.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.App;
using JalleRio.Windows.Common.Interfaces.Platform;
using NorbeTia.Interfaces;

namespace NorbeTia.Utils.App
{
    /// <summary>
    /// Handles the shutdown process of the application
    /// </summary>
    public class CoreApplicationFinalizer : ApplicationFinalizer, IApplicationFinalizer
    {
        /// <summary>
        /// Kept with its ICoreAutoUpdaterManager type so that StartDownloadedUpdater can be called;
        /// the base class receives this same object.
        /// </summary>
        private readonly ICoreAutoUpdaterManager autoUpdaterManager;

        public CoreApplicationFinalizer(ICefRuntime cefRuntime, IPreferencesDataStorage preferencesDataStorage, IHsLoggerHandler hsLoggerHandler, ILorvinoStore lorvinoStore, IConnectionHealthChecker connectionHealthChecker, IMainShellViewModel mainShellViewModel, IUserAuthenticator userAuthenticator, ILoggingManager loggingManager, IGlobalCancellationCoordinator globalCancellationCoordinator, IStructuredLogging structuredLogging, ICoreAutoUpdaterManager autoUpdaterManager, IUserLorvinoFirstLoadingStatus userLorvinoFirstLoadingStatus, IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover)
            : base(cefRuntime, preferencesDataStorage, hsLoggerHandler, lorvinoStore, connectionHealthChecker, mainShellViewModel, userAuthenticator, loggingManager, globalCancellationCoordinator, structuredLogging, autoUpdaterManager, userLorvinoFirstLoadingStatus, unneededRemoteLorvinoRemover)
        {
            this.autoUpdaterManager = autoUpdaterManager;
        }

        /// <summary>
        /// Virtual, so a subclass can change or drop this update step; here it hands the whole job
        /// to the manager's StartDownloadedUpdater.
        /// </summary>
        public virtual void ScheduleUpdateActionAfterShutdown()
        {
            autoUpdaterManager.StartDownloadedUpdater();
        }
    }
}
