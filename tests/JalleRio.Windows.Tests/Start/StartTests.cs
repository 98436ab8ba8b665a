/*
 * Rebuilds the program's start-up from mocks: the authenticator, the application initializer and
 * the main shell, wired by hand. A dictionary stands in for secure storage, and every storage mock
 * reads and writes that one dictionary. That lets an earlier run save a session, and a later run
 * find, refresh or drop it. Each test arranges the stored preferences and the server's answers,
 * runs StartAsync, and checks which screen the shell activated, the authentication status and the
 * licence gate. A separate test runs the connection checker with a first check that throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using Moq;
using NorbeTia.Interfaces;
using NorbeTia.Interfaces.Migration;
using NorbeTia.Utils;
using NorbeTia.Utils.App;
using NorbeTia.ViewModels;
using Xunit;

namespace JalleRio.Windows.Tests.Start
{
    /// <summary>
    /// The start as the splash runs it: the program's initializer over the stored preferences of
    /// an earlier run, its authenticator checking the stored session and its licence, then the
    /// main shell choosing the first screen.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Shared by every storage mock of a test; the earlier run's saved preferences and this
        /// run's reads both go through it.
        /// </summary>
        private readonly Dictionary<string, string> stored = new Dictionary<string, string>();
        /// <summary>
        /// Set up by ServerAnswers; a test that skips it gets Moq's default answers.
        /// </summary>
        private readonly Mock<IUserService> userService = new Mock<IUserService>();
        private readonly Mock<ILorvinoStore> lorvinoStore = new Mock<ILorvinoStore>();
        /// <summary>
        /// The home and login mocks are distinct objects, so Assert.Same on the shell's active item
        /// shows which screen was chosen.
        /// </summary>
        private readonly IHomeViewModel home = Mock.Of<IHomeViewModel>();
        private readonly IStartViewModel login = Mock.Of<IStartViewModel>();

        [Fact]
        public async Task StoredValidSessionStartsOnTheHomeScreen()
        {
            // A valid stored licence and a valid licence from the server, so start-up proceeds as
            // a logged-in user.
            StoreEarlierSession(licenceExpired: false);
            ServerAnswers(licenceExpired: false);

            var (shell, authenticator) = await StartAsync();

            Assert.Same(home, shell.ActiveItem);
            var result = authenticator.CurrentAuthenticationStatus;
            Assert.Equal(AuthenticationEvent.UserLoggedIn, result.AuthenticationEvent);
            Assert.True(result.IsLoggedInUsingStoredSessionData);
            // The lorvino store is initialized once the stored session is accepted.
            lorvinoStore.Verify(s => s.Initialize(), Times.Once);
        }

        [Fact]
        public async Task NoStoredSessionStartsOnTheLoginScreen()
        {
            // Nothing is stored, so the dictionary is empty when the run starts.
            var (shell, authenticator) = await StartAsync();

            Assert.Same(login, shell.ActiveItem);
            Assert.Equal(AuthenticationEvent.UserLoggedOut, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            // Without a stored session, no token refresh is requested from the server.
            userService.Verify(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>()), Times.Never);
        }

        /// <summary>
        /// One case stores an expired licence while the server gives a valid one; the other stores
        /// a valid licence while the server gives an expired one.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public async Task ExpiredLicenceStartsOnTheLoginScreen(bool storedLicenceExpired, bool serverLicenceExpired)
        {
            StoreEarlierSession(storedLicenceExpired);
            ServerAnswers(serverLicenceExpired);

            var (shell, authenticator) = await StartAsync();

            Assert.Same(login, shell.ActiveItem);
            // Either case must deny the right to run the desktop.
            Assert.False(authenticator.IsUserAllowedToRunDesktop);
            Assert.Equal(AuthenticationEvent.UserLoggedOut, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            lorvinoStore.Verify(s => s.Initialize(), Times.Never);
            // The session of a user without the right is not kept for the next start.
            Assert.Empty(stored);
            // A stored expired licence is refused before any server call.
            userService.Verify(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>()), storedLicenceExpired ? Times.Never() : Times.Once());
        }

        [Fact]
        public async Task TheConnectionCheckGoesOnPollingAfterACheckThatFailed()
        {
            // Counts Connect calls: the first call faults with a TimeoutException, and every later
            // call returns true.
            var checks = 0;
            var connections = new Mock<IAbortableConnectionService>();
            connections.Setup(c => c.Connect(It.IsAny<string>(), It.IsAny<int>()))
                .Returns(() => ++checks == 1 ? Task.FromException<bool>(new TimeoutException()) : Task.FromResult(true));
            var scheduler = new Mock<ISchedulerHelper>();
            // Only the task-scheduling call is set up; it runs the checker's work through
            // Task.Run.
            scheduler.Setup(s => s.ScheduleTaskToRun(It.IsAny<Func<Task>>())).Returns<Func<Task>>(Task.Run);
            var checker = new ConnectionHealthChecker(connections.Object, Mock.Of<IConnectionHealthCheckerUrlProvider>(), scheduler.Object);

            checker.Start(10);

            // The checker can only become online if it polls again after the faulted first check;
            // the test allows it 5 seconds.
            Assert.True(SpinWait.SpinUntil(() => checker.IsOnline, 5000));
            // Stopping ends the polling before the test finishes.
            await checker.Stop();
        }

        /// <summary>
        /// Both expirations lie one day after the current time, so the session is unexpired while
        /// the test runs.
        /// </summary>
        private static SessionData ValidSession() => new SessionData("session", "auth")
        {
            AuthSessionIdExpirationUtcDate = DateTime.UtcNow.AddDays(1),
            LorvinoAuthExpirationUtcDate = DateTime.UtcNow.AddDays(1)
        };

        private IPreferencesStorage Storage()
        {
            // Each call makes a new mock, but all of them share the same dictionary.
            var storage = new Mock<IPreferencesStorage>();
            storage.Setup(s => s.StoreSecure(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>()))
                .Callback<string, string, bool>((key, value, _) => stored[key] = value);
            // A missing key reads as null.
            storage.Setup(s => s.GetSecureValue(It.IsAny<string>())).Returns<string>(key => stored.TryGetValue(key, out var value) ? value : null);
            // Remove returns whether the key was present; DeleteValues empties the whole
            // dictionary.
            storage.Setup(s => s.Remove(It.IsAny<string>(), It.IsAny<bool>())).Returns<string, bool>((key, _) => stored.Remove(key));
            storage.Setup(s => s.DeleteValues()).Callback(stored.Clear);
            return storage.Object;
        }

        /// <summary>The preferences as a run that logged in leaves them.</summary>
        private void StoreEarlierSession(bool licenceExpired)
        {
            // The registry storage is a mock, so only the secure values reach the dictionary.
            var earlierRun = new PreferencesDataStorage(Storage(), Mock.Of<IRegistryStorage>())
            {
                UserAccount = Account(licenceExpired),
                SessionData = ValidSession()
            };
            // Saving goes through the storage mock, so what it stores lands in the dictionary that
            // StartAsync reads.
            earlierRun.SaveUserPreferences();
        }

        private static UserAccountWithJson Account(bool licenceExpired)
        {
            // The flag only sets IsExpired; the licence stays enabled and has the core-create
            // feature.
            var licence = new LicenseInformation { IsEnabled = true, IsExpired = licenceExpired, ValidUntil = "2031-01-01", Features = new Features { IsCoreCreate = true } };
            // The same licence serves as both the core and the effective licence information.
            return new UserAccountWithJson { UserId = new UserId("42"), Email = "user@example.com", Core = licence, EffectiveLicenseInformation = licence };
        }

        private void ServerAnswers(bool licenceExpired)
        {
            // The factory runs on each call, so every refresh gets a fresh valid session.
            userService.Setup(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>())).ReturnsAsync(ValidSession);
            userService.Setup(s => s.GetAccountForCurrentUserAsync(It.IsAny<SessionData>(), It.IsAny<Func<UserAccount, LicenseInformation>>()))
                .ReturnsAsync(() => Account(licenceExpired));
        }

        /// <summary>This run's start-up, through the initializer that the splash waits for, then the shell.</summary>
        private async Task<(CoreMainShellViewModel, UserAuthenticator)> StartAsync()
        {
            // A new preferences object over the same dictionary plays this run's view of what the
            // earlier run saved.
            var preferences = new PreferencesDataStorage(Storage(), Mock.Of<IRegistryStorage>());
            // The connection is always online, and its status never changes.
            var connection = Mock.Of<IConnectionHealthChecker>(c => c.StatusChanged == Observable.Never<bool>() && c.IsOnline);
            // UI work runs at once on the calling thread, so the shell's choice can be checked
            // right after construction.
            var scheduler = Mock.Of<ISchedulerHelper>(s => s.TimerScheduler == Scheduler.Default && s.UIScheduler == ImmediateScheduler.Instance
                                                           && s.StartTimeMeasure() == Mock.Of<ITimeMeasure>());
            // The one coordinator is given to the authenticator and to two parameters of the
            // shell.
            var cancellation = new GlobalCancellationCoordinator();
            var authenticator = new CoreUserAuthenticator(userService.Object, preferences, Mock.Of<ILoginLoggingHelper>(), Mock.Of<ICsrfTokenProvider>(),
                lorvinoStore.Object, Mock.Of<IEnvironmentInfoProvider>(), cancellation, Mock.Of<ITranslationManager>(),
                Mock.Of<IFolderStore>(), Mock.Of<IServiceTokenStore>(), connection, scheduler);
            var loggingManager = new Mock<ILoggingManager>();
            // The logging manager also implements the culture observer interface, so casts to it
            // succeed.
            loggingManager.As<IObserver<CultureInfo>>();
            // The culture stays invariant and never changes.
            var localization = Mock.Of<ILocalizationManager>(l => l.CurrentUICulture == CultureInfo.InvariantCulture && l.CultureChanged == Observable.Never<CultureInfo>());
            var logging = new Mock<IStructuredLogging> { DefaultValue = DefaultValue.Mock }.Object;
            var migration = Mock.Of<ILorvinoMigrationManager>();
            var initializer = new CoreApplicationInitializer(connection, preferences, Mock.Of<IHsLoggerHandler>(), Mock.Of<IEnvironmentInfoProvider>(),
                Mock.Of<ICefRuntime>(), Mock.Of<IEmbeddedResourceManager>(), loggingManager.Object, Mock.Of<ILogger>(), Mock.Of<IDeviceIdProvider>(),
                authenticator, Mock.Of<IUserStoragePathProvider>(), localization, Mock.Of<IApplicationDataUpdater>(), migration,
                Mock.Of<IConnectionHealthCheckerManager>(), scheduler, logging);

            // Initialization is awaited before the shell is built, just as the splash waits for
            // it.
            await initializer.InitializeApplication(CancellationToken.None);

            var dialogs = new Mock<ICoreDialogDisplayer> { DefaultValue = DefaultValue.Mock };
            // The shell gets the test's login and home objects, so its active item can be compared
            // by reference.
            var shell = new CoreMainShellViewModel(Mock.Of<ISplashScreenViewModel>(), login, Mock.Of<IFileManager>(), initializer, authenticator,
                Mock.Of<IViewManager>(), connection, cancellation, Mock.Of<IUriNavigator>(), home, Mock.Of<IAutoUpdateManager>(), migration,
                cancellation, dialogs.Object, Mock.Of<IStyleUpdater>(), Mock.Of<IPezFileImporter>(), Mock.Of<ISyncStatusViewModel>(),
                Mock.Of<IDialogStackViewModel>(), Mock.Of<IEditorLoadingTimeMonitoring>(), preferences, logging, scheduler,
                new Mock<IObjectFactory> { DefaultValue = DefaultValue.Mock }.Object);
            return (shell, authenticator);
        }
    }
}
