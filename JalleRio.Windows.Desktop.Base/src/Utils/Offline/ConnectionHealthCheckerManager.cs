/*
 * Runs the shared connection health checker: an initial status check, then periodic polling at the
 * interval taken from general application settings. It subscribes to power-mode events and, on
 * resume from sleep, stops the checker and starts it again. After waking, status therefore comes
 * from a fresh connection attempt instead of only the regular polling schedule.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.Offline
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ConnectionHealthCheckerManager : IConnectionHealthCheckerManager
    {
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IApplicationSettingsManager applicationSettingsManager;

        public ConnectionHealthCheckerManager(
            IConnectionHealthChecker connectionHealthChecker,
            IApplicationSettingsManager applicationSettingsManager,
            ISystemEventsProvider systemEventsProvider,
            ISchedulerHelper schedulerHelper)
        {
            this.connectionHealthChecker = connectionHealthChecker;
            this.applicationSettingsManager = applicationSettingsManager;

            // Resume handling is observed on the timer scheduler and started fire-and-forget, so
            // the subscription does not wait for the restart to finish.
            systemEventsProvider.PowerModeStream
                .Where(powerMode => powerMode == PowerModeStates.Resume)
                .ObserveOn(schedulerHelper.TimerScheduler)
                .Subscribe(_ => HandleAppComingBackFromSleep().Forget());
        }

        public async Task StartConnectionHealthChecker()
        {
            // The initial status is published before polling starts, so IsOnline has a value when
            // the first interval begins.
            await connectionHealthChecker.CheckForFirstStatusAsync();
            
            var interval = applicationSettingsManager.ApplicationGeneralSettings.ConnectionStateCheckIntervalMs;
            connectionHealthChecker.Start(interval);
        }

        public virtual async Task HandleAppComingBackFromSleep()
        {
            // Stopping first aborts any in-flight connection attempt before the restart sequence
            // runs the initial check again.
            await connectionHealthChecker.Stop();
            await StartConnectionHealthChecker();
        }
    }
}
