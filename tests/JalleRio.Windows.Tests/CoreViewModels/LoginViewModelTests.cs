/*
 * Runs the login view model, the home view model and the user authenticator together and checks
 * how signing in, signing out and the home's presentation counts change the authentication status,
 * the stored session and the view state. The constructor wires doubles that every test shares. The
 * user service knows only one e-mail and password pair, whose session expires a day ahead. The
 * connection reports online and never changes by itself. Each test first sets the account answer
 * with ServerAnswersWithLicence and then calls LogInAs. Any HomeViewModel is built afterwards on
 * the same authenticator, store and preferences, so it sees the state that login left behind.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Core.Utils.Threading;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Services.Fluent;
using Moq;
using Xunit;

namespace JalleRio.Windows.Tests.CoreViewModels
{
    /// <summary>
    /// The login screen, the home screen and the authenticator of 011 joined as the program joins them;
    /// the web services, stores and logging are doubles.
    /// </summary>
    public class LoginViewModelTests
    {
        /// <summary>
        /// Builds a mock whose unset members return further mocks instead of null, so dependencies
        /// the tests never inspect can still be called through without null references.
        /// </summary>
        private static T Any<T>() where T : class => new Mock<T> { DefaultValue = DefaultValue.Mock }.Object;

        private readonly Mock<IUserService> userService = new Mock<IUserService>();
        private readonly Mock<IConnectionHealthChecker> connection = new Mock<IConnectionHealthChecker>();
        /// <summary>
        /// Unset store members return mocks, so the home can read them; Initialize and Clear are
        /// still recorded for the Verify calls below.
        /// </summary>
        private readonly Mock<ILorvinoStore> lorvinoStore = new Mock<ILorvinoStore> { DefaultValue = DefaultValue.Mock };
        private readonly Mock<IServiceTokenStore> serviceTokenStore = new Mock<IServiceTokenStore>();
        private readonly Mock<I18n> i18n = new Mock<I18n>();
        /// <summary>
        /// A real PreferencesDataStorage, with only its backing storages mocked, so the SessionData
        /// written at login and removed at logout can be asserted directly.
        /// </summary>
        private readonly PreferencesDataStorage preferences = new PreferencesDataStorage(Any<IPreferencesStorage>(), Any<IRegistryStorage>());
        private readonly SessionData session = new SessionData("session-id", "auth") { AuthSessionIdExpirationUtcDate = DateTime.UtcNow.AddDays(1), LorvinoAuthExpirationUtcDate = DateTime.UtcNow.AddDays(1) };
        private readonly UserAuthenticator authenticator;
        private readonly LoginViewModel login;

        public LoginViewModelTests()
        {
            connection.Setup(c => c.IsOnline).Returns(true);
            // Observable.Never means the status never changes by itself, so only the IsOnline
            // setup decides whether the app is online.
            connection.Setup(c => c.StatusChanged).Returns(Observable.Never<bool>());
            var scheduler = new Mock<ISchedulerHelper>();
            // A HistoricalScheduler only moves when it is advanced explicitly, and nothing here
            // advances it, so timers the authenticator schedules never fire during a test.
            scheduler.Setup(s => s.TimerScheduler).Returns(new HistoricalScheduler());
            i18n.Setup(x => x.LoginFailedMessage).Returns("Wrong e-mail or password".ToStaticI18nString());
            i18n.Setup(x => x.OfflineLoginFailedMessage).Returns("You are offline".ToStaticI18nString());
            // Only this exact pair is set up; any other arguments get Moq's default answer, and
            // the wrong-password test relies on that to end in AuthenticationFailed.
            userService.Setup(s => s.LoginWithUserNameAndPasswordAsync("ann@example.org", "secret")).ReturnsAsync(session);

            // With CallBase and no setups, Moq runs the real UserAuthenticator members, so the
            // authenticator under test is the real logic built on the doubles passed here.
            authenticator = new Mock<UserAuthenticator>(userService.Object, preferences, Any<ILoginLoggingHelper>(), Any<ICsrfTokenProvider>(), lorvinoStore.Object,
                Any<IEnvironmentInfoProvider>(), new GlobalCancellationCoordinator(), Any<IFolderStore>(), serviceTokenStore.Object, connection.Object,
                scheduler.Object, new SingleExecutor()) { CallBase = true }.Object;
            login = new LoginViewModel(Any<ILoginLoggingHelper>(), connection.Object, Any<IUriNavigator>(), authenticator, Any<IProductCapabilities>(), i18n.Object);
            login.Initialize();
        }

        /// <summary>
        /// Sets the answer for the signed-in account, matched only for the session that login
        /// returns. The callback hands the account to the authenticator's own effective-licence
        /// function and stores the result, so the real licence logic decides
        /// EffectiveLicenseInformation. Call this before LogInAs.
        /// </summary>
        private void ServerAnswersWithLicence(LicenseInformation licence)
        {
            var account = new UserAccountWithJson { UserId = new UserId("ann"), Core = licence };
            userService.Setup(s => s.GetAccountForCurrentUserAsync(session, It.IsAny<Func<UserAccount, LicenseInformation>>()))
                .ReturnsAsync((SessionData _, Func<UserAccount, LicenseInformation> effectiveLicence) =>
                {
                    account.EffectiveLicenseInformation = effectiveLicence(account);
                    return account;
                });
        }

        private async Task LogInAs(string userName, string password)
        {
            // Login reads the fields when it is called, so both must be set before it is awaited.
            login.UserName = userName;
            login.Password = password;
            await login.Login();
        }

        [Fact]
        public async Task UserLogsInOnTheLoginScreenAndLogsOutFromHome()
        {
            ServerAnswersWithLicence(new LicenseInformation { IsEnabled = true });

            // The spaces around the address still reach the setup for the bare address, so this
            // passes only if the user name is trimmed before the service is called.
            await LogInAs(" ann@example.org ", "secret");

            Assert.Equal(AuthenticationEvent.UserLoggedIn, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            Assert.Same(session, preferences.SessionData);
            // After a successful login, the progress indicator, the login button and the alert are
            // all hidden.
            Assert.False(login.IsProgressVisible || login.IsLoginEnabled || login.IsAlertMessageVisible);
            // A successful login initializes the presentation store.
            lorvinoStore.Verify(s => s.Initialize());

            // The home shares the authenticator and the preferences with login, so its logout acts
            // on the session that login stored.
            var home = new HomeViewModel(Any<IDefaultContentViewModel>(), authenticator, Any<IStructuredLogging>(), Any<IUriNavigator>(), lorvinoStore.Object,
                Any<ILorvinoDescriptorSyncManager>(), Any<ILorvinoFilterProvider>(), Any<ISearchTextProvider>(), Any<ILorvinoFilterListViewModel>(),
                Any<ISettingsViewModel>(), preferences, Any<ISyncManager>(), Any<IProductCapabilities>());
            await home.LogoutAsync();

            Assert.Equal(AuthenticationEvent.UserLoggedOut, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            // The status reports a user logout rather than an expired session, and the home is no
            // longer waiting once the logout has been awaited.
            Assert.False(authenticator.CurrentAuthenticationStatus.IsSessionExpired || home.IsWaitingForLogout);
            Assert.Null(preferences.SessionData);
            serviceTokenStore.Verify(s => s.Clear());
        }

        [Fact]
        public async Task TheHomeCountsOnlySyncedPresentationsAsOwnedOrShared()
        {
            ServerAnswersWithLicence(new LicenseInformation { IsEnabled = true });
            await LogInAs("ann@example.org", "secret");
            var bob = new UserId("bob");
            // Three descriptors are public and one is private, and only one is owned by "ann", the
            // signed-in user. The expected tuple is 2 synced, 1 owned, 1 shared and 1 local, so
            // the descriptor with the template chooser visible is counted nowhere.
            lorvinoStore.Setup(s => s.LorvinoDescriptorsClone).Returns(new List<LorvinoDescriptor>
            {
                new LorvinoDescriptor { PrivacyLevel = DesktopPrivacyLevel.Private, OwnerId = bob },
                new LorvinoDescriptor { PrivacyLevel = DesktopPrivacyLevel.Public, IsTemplateChooserVisible = true, OwnerId = bob },
                new LorvinoDescriptor { PrivacyLevel = DesktopPrivacyLevel.Public, OwnerId = new UserId("ann") },
                new LorvinoDescriptor { PrivacyLevel = DesktopPrivacyLevel.Public, OwnerId = bob },
            });
            var home = new HomeViewModel(Any<IDefaultContentViewModel>(), authenticator, Any<IStructuredLogging>(), Any<IUriNavigator>(), lorvinoStore.Object,
                Any<ILorvinoDescriptorSyncManager>(), Any<ILorvinoFilterProvider>(), Any<ISearchTextProvider>(), Any<ILorvinoFilterListViewModel>(),
                Any<ISettingsViewModel>(), preferences, Any<ISyncManager>(), Any<IProductCapabilities>());

            // The descriptor list is read from LorvinoDescriptorsClone when this is called, so it
            // has to be set up before.
            home.UpdateLorvinoCount();

            Assert.Equal((2, 1, 1, 1), (home.SyncedLorvinoCount, home.OwnedSyncedLorvinoCount, home.SharedSyncedLorvinoCount, home.LocalLorvinoCount));
        }

        [Fact]
        public async Task WrongPasswordAndOfflineLeaveTheUserOnTheLoginScreenWithAMessage()
        {
            // No licence answer is set here, because this login never gets past the credentials.
            await LogInAs("ann@example.org", "wrong");
            Assert.Equal(AuthenticationEvent.AuthenticationFailed, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            Assert.Equal("Wrong e-mail or password", login.AlertMessage.Value);
            // After a failed login, focus returns to the password field.
            Assert.True(login.IsPasswordFocused);

            // The setup is read on each access, so switching it now makes the next attempt run as
            // offline.
            connection.Setup(c => c.IsOnline).Returns(false);
            await LogInAs("ann@example.org", "secret");
            Assert.Equal("You are offline", login.AlertMessage.Value);
            // The one call is the wrong-password attempt; the offline attempt fails without
            // reaching the service.
            userService.Verify(s => s.LoginWithUserNameAndPasswordAsync(It.IsAny<string>(), It.IsAny<string>()), Times.Once);

            Assert.False(login.IsProgressVisible);
            // Neither failure initializes the presentation store.
            lorvinoStore.Verify(s => s.Initialize(), Times.Never);
        }
    }
}
