/*
 * Connects the application to an auto updater and walks a downloaded update through to
 * installation. The constructor subscribes to UpdateAvailable on the UI scheduler and reads the
 * appcast settings. When auto update is on, InitializeAsync runs a background check with retries.
 * Each reported update is rate-limited by a reminder interval for its update type. The updater
 * window is then shown at once, or when an editor closes. "Update" shuts the application down, and
 * ScheduleUpdateActionAfterShutdown then launches the downloaded updater executable. Progress,
 * install and silent-mode members return fixed values.
 */
namespace NorbeTia.Utils.Update
{
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using global::NorbeTia.Interfaces;
    using global::NorbeTia.Models.Update;
    using global::NorbeTia.ViewModels.Update;
    using Polly;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Logging.Models;
    using LogFields = JalleRio.Windows.Common.Logging.Models.LogFields;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Utils;
    using JalleRio.Windows.Core.Models.Enums;
    using JalleRio.Windows.Core.Models.Platform;

    public class CoreAutoUpdaterManager : ICoreAutoUpdaterManager, IAutoUpdaterManager, IDisposable
    {
        private readonly ITranslationManager translationManager;
        private readonly IEditorStatusMonitor editorStatusMonitor;
        private readonly IStructuredLogging structuredLogging;
        private readonly ICoreAutoUpdater autoUpdater;
        private readonly ICoreViewManager viewManager;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        /// <summary>
        /// Holds the UpdateAvailable subscription so Dispose can release it.
        /// </summary>
        private readonly List<IDisposable> subscriptions;
        /// <summary>
        /// Set only in the constructor; InitializeAsync checks it before starting any background
        /// check.
        /// </summary>
        private bool isAutoUpdate;
        /// <summary>
        /// The single pending wait for an editor to close; it is replaced or cleared on every
        /// notification attempt.
        /// </summary>
        private IDisposable editorCloseSubscription;

        public CoreAutoUpdaterManager(ITranslationManager translationManager, ICoreApplicationSettingsManager applicationSettingsManager, ISchedulerHelper schedulerHelper, IEditorStatusMonitor editorStatusMonitor, IStructuredLogging structuredLogging, ICoreAutoUpdater autoUpdater, ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory, ICoreViewManager viewManager, IDiagnosticsLoggingHelper diagnosticsLoggingHelper)
        {
            this.translationManager = translationManager;
            this.editorStatusMonitor = editorStatusMonitor;
            this.structuredLogging = structuredLogging;
            this.autoUpdater = autoUpdater;
            this.viewManager = viewManager;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            // Its token is passed into the retry policy, so the background check and its retry
            // waits stop when the Exit reason is cancelled.
            this.localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit);
            // Observed on the UI scheduler because the handler may open the updater window.
            this.subscriptions = new List<IDisposable>()
            {
                this.autoUpdater.UpdateAvailable.ObserveOn(schedulerHelper.UIScheduler).Subscribe(this.HandleUpdateAvailable)
            };

            var updaterSettings = applicationSettingsManager.GetUpdaterConfiguration();

            // A missing settings object, or a blank appcast URL, disables auto update and leaves
            // the updater's AppCastUrl untouched.
            if (string.IsNullOrWhiteSpace(updaterSettings?.AppcastUrl))
            {
                this.isAutoUpdate = false;
            }
            else
            {
                this.autoUpdater.AppCastUrl = updaterSettings.AppcastUrl;
                this.isAutoUpdate = updaterSettings.IsAutoUpdate;
            }
        }

        public IObservable<bool> CanCheckForUpdateStream
        {
            get { return Observable.Return(true); }
        }

        public bool IsSilentUpdateSupported
        {
            get { return false; }
        }

        public bool IsSilent
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Set only when the user chooses Update, just before shutdown starts.
        /// </summary>
        public bool IsShutdownInitiatedByUpdater { get; private set; }

        public async Task InitializeAsync()
        {
            if (!this.isAutoUpdate)
            {
                return;
            }

            // Only DownloadUpdateFailedException triggers a retry, after waits of 1 minute, 10
            // minutes and 1 hour, giving at most four attempts.
            await Policy
                .Handle<DownloadUpdateFailedException>()
                .WaitAndRetryAsync(RetryIntervals)
                .ExecuteAsync(this.autoUpdater.CheckingForUpdatesInBackgroundAsync, this.localCancellationCoordinator.Token)
                .IgnoreAllErrors();
        }

        public void Dispose()
        {
            // Also drops any pending editor-close wait so that no notification fires after
            // disposal.
            this.subscriptions.DisposeAll();
            this.DisposeEditorCloseSubscription();
        }

        public async Task StartUpdateProcessAsync()
        {
            await this.autoUpdater.CheckForUpdatesAsync();
        }

        public bool IsUpdateDownloaded()
        {
            // Returns true once the updater reports downloaded update info.
            return this.autoUpdater.LatestDownloadedUpdateInfo != null;
        }

        public void TriggerUpdateManually()
        {
            // Goes through the same editor check as automatic notification, but without the
            // reminder-interval rule.
            this.NotifyUserAboutUpdateDownloadedIfNoEditorIsOpened(this.autoUpdater.LatestDownloadedUpdateInfo);
        }

        public virtual void NotifyUserAboutUpdateDownloadedIfNoEditorIsOpened(DownloadedUpdateInfo updateInfo)
        {
            // Clearing the previous wait first means repeated calls never stack several
            // editor-close subscriptions.
            this.DisposeEditorCloseSubscription();

            if (!this.editorStatusMonitor.IsAnyEditorOpened)
            {
                this.structuredLogging
                    .Create(
                        LogFields.ActionLogFieldValues.UpdateAskForInstallation,
                        LogFields.ObjectLogFieldValues.Client,
                        LogFields.TriggerLogFieldValues.AppUpdater)
                    .WithNextVersion(updateInfo.UpdateVersion)
                    .Log();

                this.viewManager
                    .ShowApplicationUpdaterView(new UpdateViewModel(updateInfo))
                    .Subscribe(
                        result =>
                        {
                            this.HandleUpdaterWindowResult(updateInfo, result);
                        });
            }
            else
            {
                // If an editor is open, the window is postponed until an editor closes. At that
                // point this method runs again and checks for open editors anew.
                this.ShowUpdateNotificationIfEditorClosed(updateInfo);
            }
        }

        public virtual void HandleUpdaterWindowResult(DownloadedUpdateInfo updateInfo, UpdateViewResult result)
        {
            // Any result other than RemindMeLater or Update is neither logged nor acted on.
            switch (result)
            {
                case UpdateViewResult.RemindMeLater:
                    this.structuredLogging
                        .Create(
                            LogFields.ActionLogFieldValues.UpdatePostpone,
                            LogFields.ObjectLogFieldValues.Client,
                            LogFields.TriggerLogFieldValues.AppWindow)
                        .WithNextVersion(updateInfo.UpdateVersion)
                        .Log();
                    // The stored time is what HandleUpdateAvailable compares against the reminder
                    // interval on later reports.
                    this.autoUpdater.SaveNotificationTimeUtc(updateInfo, DateTime.UtcNow);
                    break;
                case UpdateViewResult.Update:
                    this.structuredLogging
                        .Create(
                            LogFields.ActionLogFieldValues.UpdateInstall,
                            LogFields.ObjectLogFieldValues.Client,
                            LogFields.TriggerLogFieldValues.AppWindow)
                        .WithNextVersion(updateInfo.UpdateVersion)
                        .Log();
                    // Set before shutdown so that code running during shutdown can tell the
                    // updater started it.
                    this.IsShutdownInitiatedByUpdater = true;
                    this.InitiateApplicationShutdown();
                    break;
            }
        }

        public virtual void InitiateApplicationShutdown()
        {
            // Shutdown is marshalled to the UI thread, because Application.Current belongs to the
            // dispatcher thread.
            Execute.OnUIThread(() => Application.Current.Shutdown(0));
        }

        public void StartDownloadedUpdater()
        {
            if (this.autoUpdater.LatestDownloadedUpdateInfo == null)
            {
                return;
            }

            var info = new ProcessStartInfo
            {
                FileName = this.autoUpdater.LatestDownloadedUpdateInfo.UpdaterPath,
                UseShellExecute = true
            };

            // Shell execution can yield no Process object, hence the null check. Otherwise it
            // waits up to 10000 ms, which is 10 seconds, for the updater to become idle for input.
            Process.Start(info)?.WaitForInputIdle(10000);
        }

        public IObservable<bool> NewUpdatesDownloadedStream
        {
            get
            {
                // Emits true for each non-null update report and drops null reports.
                return
                    from updateInfo in this.autoUpdater.UpdateAvailable
                    where updateInfo != null
                    select true;
            }
        }

        public void SetOfflineConfiguration()
        {
            // Nothing to do here.
        }

        /// <summary>
        /// The update shell of the main window and the settings page: the check is the one of
        /// StartUpdateProcessAsync, a downloaded update is installed by the updater after shutdown,
        /// and no progress or install is reported from inside the app.
        /// </summary>
        public bool IsUpdateInProgress => false;

        public IObservable<bool> IsUpdateInProgressChanged => Observable.Return(false);

        /// <summary>
        /// The same stream as NewUpdatesDownloadedStream, with each value replaced by Unit.
        /// </summary>
        public IObservable<Unit> UpdatesDownloadedStream => this.NewUpdatesDownloadedStream.Select(_ => Unit.Default);

        public IObservable<Unit> UpdatesInstalledStream => Observable.Never<Unit>();

        public IObservable<ApplicationUpdateProgress> UpdateProgress => Observable.Never<ApplicationUpdateProgress>();

        public void Initialize()
        {
            // Starts the asynchronous initialisation without waiting for it.
            this.InitializeAsync().Forget();
        }

        public Task StartManualUpdateProcessAsync(UpdateStartedFrom startedFrom)
        {
            return this.StartUpdateProcessAsync();
        }

        public void ScheduleUpdateActionAfterShutdown()
        {
            // Meant to run after shutdown; nothing happens if no update was downloaded.
            this.StartDownloadedUpdater();
        }

        private void HandleUpdateAvailable(DownloadedUpdateInfo updateInfo)
        {
            if (updateInfo == null)
            {
                return;
            }

            // DateTime.MinValue is treated as "never notified" and always leads to a notification.
            var lastNotificationTime = this.autoUpdater.GetLastNotificationTime(updateInfo);

            // The interval depends on the update type. For example, a Normal update last shown 8
            // days ago passes the 7-day interval and is shown, while one shown 3 days ago is
            // skipped.
            if (lastNotificationTime == DateTime.MinValue ||
                lastNotificationTime.Add(ReminderIntervals[updateInfo.UpdateType]) < DateTime.UtcNow)
            {
                this.NotifyUserAboutUpdateDownloadedIfNoEditorIsOpened(updateInfo);
            }
        }

        private void DisposeEditorCloseSubscription()
        {
            this.editorCloseSubscription?.Dispose();
            this.editorCloseSubscription = null;
        }

        private void ShowUpdateNotificationIfEditorClosed(DownloadedUpdateInfo updateInfo)
        {
            // Every EditorClosed event re-runs the notification, which disposes this subscription
            // before deciding again.
            this.editorCloseSubscription = this.editorStatusMonitor.EditorClosed.Subscribe(
                _ => { this.NotifyUserAboutUpdateDownloadedIfNoEditorIsOpened(updateInfo); });
        }

        /// <summary>
        /// Only Critical and Normal have entries, and the dictionary indexer throws for any other
        /// UpdateType.
        /// </summary>
        private static readonly Dictionary<UpdateType, TimeSpan> ReminderIntervals = new Dictionary<UpdateType, TimeSpan>()
        {
            { UpdateType.Critical, TimeSpan.FromDays(2) },
            { UpdateType.Normal, TimeSpan.FromDays(7) }
        };

        /// <summary>
        /// Each entry is one wait before a retry, so three waits allow three retries.
        /// </summary>
        private static readonly TimeSpan[] RetryIntervals =
        {
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(10),
            TimeSpan.FromHours(1)
        };
    }

    public static class CoreAutoUpdaterManagerLoggingExtensions
    {
        public static IStructuredLogEntry WithNextVersion(this IStructuredLogEntry logEntry, Version nextVersion)
        {
            // Adds an "update_to" field, which is an empty string when no version is given.
            return logEntry.AddField("update_to", nextVersion == null ? string.Empty : nextVersion.ToString());
        }
    }

    /// <summary>
    /// The exception type the background check's retry policy reacts to.
    /// </summary>
    public class DownloadUpdateFailedException : Exception
    {
        public DownloadUpdateFailedException(string message) : base(message)
        {
        }
    }
}
