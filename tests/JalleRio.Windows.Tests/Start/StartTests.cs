using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Services.Fluent;
using Moq;
using Xunit;

namespace JalleRio.Windows.Tests.Start
{
    /// <summary>
    /// The start's user step: the application initializer over the stored preferences of an
    /// earlier run, the authenticator checking the stored session and its licence.
    /// </summary>
    public class StartTests
    {
        private readonly Dictionary<string, string> stored = new Dictionary<string, string>();
        private readonly Mock<IUserService> userService = new Mock<IUserService>();
        private readonly Mock<ILorvinoStore> lorvinoStore = new Mock<ILorvinoStore>();

        [Fact]
        public async Task StoredValidSessionStartsOnTheHomeScreen()
        {
            StoreEarlierSession(licenceExpired: false);
            ServerAnswers(licenceExpired: false);

            var (initializer, authenticator) = await StartAsync();

            var result = authenticator.CurrentAuthenticationStatus;
            Assert.Equal(AuthenticationEvent.UserLoggedIn, result.AuthenticationEvent);
            Assert.True(result.IsLoggedInUsingStoredSessionData);
            lorvinoStore.Verify(s => s.Initialize(), Times.Once);
        }

        [Fact]
        public async Task NoStoredSessionStartsOnTheLoginScreen()
        {
            var (initializer, authenticator) = await StartAsync();

            Assert.Equal(AuthenticationEvent.UserLoggedOut, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            userService.Verify(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>()), Times.Never);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public async Task ExpiredLicenceStartsOnTheLoginScreen(bool storedLicenceExpired, bool serverLicenceExpired)
        {
            StoreEarlierSession(storedLicenceExpired);
            ServerAnswers(serverLicenceExpired);

            var (initializer, authenticator) = await StartAsync();

            Assert.False(authenticator.IsUserAllowedToRunDesktop);
            Assert.Equal(AuthenticationEvent.UserLoggedOut, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
            lorvinoStore.Verify(s => s.Initialize(), Times.Never);
            // The session of a user without the right is not kept for the next start.
            Assert.Empty(stored);
            // A stored expired licence is refused before any server call.
            userService.Verify(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>()), storedLicenceExpired ? Times.Never() : Times.Once());
        }

        private static SessionData ValidSession() => new SessionData("session", "auth")
        {
            AuthSessionIdExpirationUtcDate = DateTime.UtcNow.AddDays(1),
            LorvinoAuthExpirationUtcDate = DateTime.UtcNow.AddDays(1)
        };

        private IPreferencesStorage Storage()
        {
            var storage = new Mock<IPreferencesStorage>();
            storage.Setup(s => s.StoreSecure(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>()))
                .Callback<string, string, bool>((key, value, _) => stored[key] = value);
            storage.Setup(s => s.GetSecureValue(It.IsAny<string>())).Returns<string>(key => stored.TryGetValue(key, out var value) ? value : null);
            storage.Setup(s => s.Remove(It.IsAny<string>(), It.IsAny<bool>())).Returns<string, bool>((key, _) => stored.Remove(key));
            storage.Setup(s => s.DeleteValues()).Callback(stored.Clear);
            return storage.Object;
        }

        /// <summary>The preferences as a run that logged in leaves them.</summary>
        private void StoreEarlierSession(bool licenceExpired)
        {
            var earlierRun = new PreferencesDataStorage(Storage(), Mock.Of<IRegistryStorage>())
            {
                UserAccount = Account(licenceExpired),
                SessionData = ValidSession()
            };
            earlierRun.SaveUserPreferences();
        }

        private static UserAccountWithJson Account(bool licenceExpired)
        {
            var licence = new LicenseInformation { IsEnabled = true, IsExpired = licenceExpired, ValidUntil = "2031-01-01" };
            return new UserAccountWithJson { UserId = new UserId("42"), Email = "user@example.com", Core = licence, EffectiveLicenseInformation = licence };
        }

        private void ServerAnswers(bool licenceExpired)
        {
            userService.Setup(s => s.RefreshAuthTokenAsync(It.IsAny<SessionData>())).ReturnsAsync(ValidSession);
            userService.Setup(s => s.GetAccountForCurrentUserAsync(It.IsAny<SessionData>(), It.IsAny<Func<UserAccount, LicenseInformation>>()))
                .ReturnsAsync(() => Account(licenceExpired));
        }

        /// <summary>This run's start-up, through the initializer that the splash waits for.</summary>
        private async Task<(ApplicationInitializer, UserAuthenticator)> StartAsync()
        {
            var preferences = new PreferencesDataStorage(Storage(), Mock.Of<IRegistryStorage>());
            var connection = Mock.Of<IConnectionHealthChecker>(c => c.StatusChanged == Observable.Never<bool>() && c.IsOnline);
            var scheduler = Mock.Of<ISchedulerHelper>(s => s.TimerScheduler == Scheduler.Default && s.StartTimeMeasure() == Mock.Of<ITimeMeasure>());
            var authenticator = new Authenticator(userService.Object, preferences, Mock.Of<ILoginLoggingHelper>(), Mock.Of<ICsrfTokenProvider>(),
                lorvinoStore.Object, Mock.Of<IEnvironmentInfoProvider>(), new GlobalCancellationCoordinator(), Mock.Of<ITranslationManager>(),
                Mock.Of<IFolderStore>(), Mock.Of<IServiceTokenStore>(), connection, scheduler);
            var loggingManager = new Mock<ILoggingManager>();
            loggingManager.As<IObserver<CultureInfo>>();
            var localization = Mock.Of<ILocalizationManager>(l => l.CurrentUICulture == CultureInfo.InvariantCulture && l.CultureChanged == Observable.Never<CultureInfo>());
            var initializer = new Initializer(connection, preferences, Mock.Of<IHsLoggerHandler>(), Mock.Of<IEnvironmentInfoProvider>(),
                Mock.Of<ICefRuntime>(), Mock.Of<IEmbeddedResourceManager>(), loggingManager.Object, Mock.Of<ILogger>(), Mock.Of<IDeviceIdProvider>(),
                authenticator, Mock.Of<IUserStoragePathProvider>(), localization, Mock.Of<IApplicationDataUpdater>(),
                Mock.Of<IConnectionHealthCheckerManager>(), scheduler, new Mock<IStructuredLogging> { DefaultValue = DefaultValue.Mock }.Object);

            await initializer.InitializeApplication(CancellationToken.None);
            return (initializer, authenticator);
        }

        /// <summary>The initializer with the log category its product subclass (002) names.</summary>
        private sealed class Initializer : ApplicationInitializer
        {
            public Initializer(IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage, IHsLoggerHandler hsLoggerHandler,
                IEnvironmentInfoProvider environmentInfoProvider, ICefRuntime cefRuntime, IEmbeddedResourceManager embeddedResourceManager,
                ILoggingManager loggingManager, ILogger logger, IDeviceIdProvider deviceIdProvider, IUserAuthenticator userAuthenticator,
                IUserStoragePathProvider userStoragePathProvider, ILocalizationManager localizationManager, IApplicationDataUpdater applicationDataUpdater,
                IConnectionHealthCheckerManager connectionHealthCheckerManager, ISchedulerHelper schedulerHelper, IStructuredLogging structuredLogging)
                : base(connectionHealthChecker, preferencesDataStorage, hsLoggerHandler, environmentInfoProvider, cefRuntime, embeddedResourceManager,
                    loggingManager, logger, deviceIdProvider, userAuthenticator, userStoragePathProvider, localizationManager, applicationDataUpdater,
                    connectionHealthCheckerManager, schedulerHelper, structuredLogging)
            {
            }

            public override string LogCategory => "desktop_client_structured";
        }

        /// <summary>The authenticator with the constructor its product subclass (002) calls.</summary>
        private sealed class Authenticator : UserAuthenticator
        {
            public Authenticator(IUserService userService, IPreferencesDataStorage preferencesDataStorage, ILoginLoggingHelper loginLoggingHelper,
                ICsrfTokenProvider csrfTokenProvider, ILorvinoStore lorvinoStore, IEnvironmentInfoProvider environmentInfoProvider,
                IGlobalCancellationCoordinator globalCancellationCoordinator, ITranslationManager translationManager, IFolderStore folderStore,
                IServiceTokenStore serviceTokenStore, IConnectionHealthChecker connectionHealthChecker, ISchedulerHelper schedulerHelper)
                : base(userService, preferencesDataStorage, loginLoggingHelper, csrfTokenProvider, lorvinoStore, environmentInfoProvider,
                    globalCancellationCoordinator, translationManager, folderStore, serviceTokenStore, connectionHealthChecker, schedulerHelper)
            {
            }
        }
    }
}
