/*
 * Extends the main shell with the desktop app's own startup and file handling. The constructor
 * stores services, takes a cancellation coordinator scoped to exit, and starts the first screen
 * (login or the presentation list) without waiting for it. After login, pre-initialization runs
 * migration and then the download of missing styles in the background, and it reports a migration
 * that failed for lack of disk space. Presentation files reach ImportPezFilesAsync by drag and
 * drop, as a semicolon-joined string, or from paths the application held at startup. Each route
 * requires a login and imports the matching files one at a time. When a licence update leaves the
 * account unable to run the desktop app, an expiration dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Models;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace NorbeTia.ViewModels
{
    public class CoreMainShellViewModel : MainShellViewModel
    {
        private readonly IFileManager fileManager;
        private readonly ILorvinoMigrationManager lorvinoMigrationManager;
        private readonly ICoreDialogDisplayer coreDialogDisplayer;
        private readonly IStyleUpdater styleUpdater;
        private readonly IPezFileImporter pezFileImporter;
        private readonly ISyncStatusViewModel syncStatusViewModel;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly IUserAuthenticator userAuthenticator;

        public CoreMainShellViewModel(ISplashScreenViewModel splashScreenViewModel, IStartViewModel startViewModel, IFileManager fileManager, IApplicationInitializer applicationInitializer, IUserAuthenticator userAuthenticator, IViewManager viewManager, IConnectionHealthChecker connectionHealthChecker, IGlobalCancellationCoordinator globalCancellationCoordinator, IUriNavigator uriNavigator, IHomeViewModel homeViewModel, IAutoUpdateManager autoUpdateManager, ILorvinoMigrationManager lorvinoMigrationManager, ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory, ICoreDialogDisplayer coreDialogDisplayer, IStyleUpdater styleUpdater, IPezFileImporter pezFileImporter, ISyncStatusViewModel syncStatusViewModel, IDialogStackViewModel dialogStackViewModel, IEditorLoadingTimeMonitoring editorLoadingTimeMonitoring, IPreferencesDataStorage preferencesDataStorage, IStructuredLogging structuredLogging, ISchedulerHelper schedulerHelper, IObjectFactory objectFactory)
            : base(splashScreenViewModel, startViewModel, fileManager, applicationInitializer, userAuthenticator, viewManager, connectionHealthChecker, globalCancellationCoordinator, homeViewModel, coreDialogDisplayer, autoUpdateManager, dialogStackViewModel, editorLoadingTimeMonitoring, preferencesDataStorage, structuredLogging, schedulerHelper, objectFactory)
        {
            this.fileManager = fileManager;
            this.lorvinoMigrationManager = lorvinoMigrationManager;
            this.coreDialogDisplayer = coreDialogDisplayer;
            this.styleUpdater = styleUpdater;
            this.pezFileImporter = pezFileImporter;
            this.syncStatusViewModel = syncStatusViewModel;
            this.preferencesDataStorage = preferencesDataStorage;
            this.userAuthenticator = userAuthenticator;

            // Tied to the exit reason, so the background migration below can be cut short when the
            // app closes.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit);

            // Not awaited: the constructor returns while screen activation is still running, which
            // is why every field is assigned above this line.
            ActivateScreen(applicationInitializer.IsValidUser ? ScreenActivationType.ActivateLorvinoList : ScreenActivationType.ActivateLoginScreen).Forget();
        }

        public ILorvinoMigrationManager LorvinoMigrationManager { get; set; }

        public override async Task PreInitialization(bool afterLogin)
        {
            await base.PreInitialization(afterLogin);

            if (afterLogin)
            {
                // Both steps sit in one delegate and run in order, so migration finishes before
                // styles are fetched. The token passed to Task.Run only stops the delegate from
                // starting if cancellation was already requested.
                var migrationTask = Task.Run(async delegate
                {
                    await lorvinoMigrationManager.Migrate();
                    await styleUpdater.DownloadMissingStylesAsync();
                }, localCancellationCoordinator.Token);
                // The shell waits through the coordinator rather than on the task directly, so the
                // exit token governs how long it waits.
                await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(_ => migrationTask);
            }

            // Checked whether or not this call came after login, so the last recorded migration
            // result is reported on either path.
            if (lorvinoMigrationManager.LastMigrationResult == MigrationResult.NoDiskSpace)
            {
                await coreDialogDisplayer.ShowMigrationFailedInsufficientDiskSpaceAsync();
            }
        }

        public override async Task AcceptStringDataAsync(string stringData)
        {
            if (!String.IsNullOrEmpty(stringData))
            {
                // A string such as "a.pez;notes.txt;" splits into three entries. The empty entry
                // and notes.txt fail the extension filter in ImportPezFilesAsync, which leaves
                // only a.pez.
                var filePaths = stringData.Split(new[] { ';' });
                await ImportPezFilesAsync(filePaths);
            }
        }

        public virtual async Task ImportPezFilesAsync(IEnumerable<string> files)
        {
            // A null list returns before the login check, so no dialog appears for it.
            if (files == null)
            {
                return;
            }

            if (!IsLoggedIn)
            {
                await coreDialogDisplayer.ShowTryingToOpenOrImportPezFileWithoutHavingLoggedIn();
                return;
            }

            // The query is lazy. The extension test ignores case, so "Deck.PEZ" passes, and each
            // file's disk check happens only when the loop reaches it.
            var validFiles = files.Where(file => file.EndsWith(".pez", StringComparison.OrdinalIgnoreCase))
                                     .Where(file => fileManager.FileExists(file));

            foreach (var file in validFiles)
            {
                // Imports run one after another; the next file starts only when the previous
                // import completes.
                await pezFileImporter.ImportDroppedPezFile(file);
            }
        }

        public override void AfterStartup()
        {
            // The as cast gives null for any other application type. The null-conditional read
            // below then yields null, so nothing is imported.
            var application = Application.Current as ICoreApplication;

            var filePaths = application?.PezFilePaths;
            if (filePaths != null && filePaths.Length > 0)
            {
                // Cleared before importing so that a later call finds nothing and the same files
                // are not imported twice.
                application.PezFilePaths = null;
                ImportPezFilesAsync(filePaths).Forget();
            }
        }

        public override bool IsAnyFileDroppableCurrently(IEnumerable<string> files)
        {
            // Drops are refused outright while logged out or while a sync runs, even when the list
            // holds presentation files.
            if (!IsLoggedIn || syncStatusViewModel.IsLorvinoSyncInProgress)
            {
                return false;
            }

            // One matching file is enough to allow the drop; the other files are filtered again
            // when the import runs.
            return files != null && files.Any(file => file.EndsWith(".pez", StringComparison.OrdinalIgnoreCase));
        }

        public override async Task FilesDroppedAsync(IEnumerable<string> files)
        {
            await ImportPezFilesAsync(files);
        }

        /// <summary>
        /// A licence that no longer lets this account run the app is told to the user, with the
        /// way to renew it; the authenticator has already refused the account.
        /// </summary>
        public override async Task HandleLicenseUpdatedAsync(UserAccount userAccount)
        {
            // A null account shows nothing.
            if (userAccount != null && !userAuthenticator.IsUserAllowedToRunDesktop)
            {
                await coreDialogDisplayer.ShowLicenseExpirationDialogAsync(userAccount);
            }
        }
    }
}
