/*
 * Runs the application's startup sequence as a set of overridable stages. InitializeApplication
 * starts the connection health checker and initializes storage, environment info, logging, the CEF
 * runtime and authentication in one synchronous step. It then checks the stored user, lets
 * subclasses apply user-related settings and refreshes application data. Last, it awaits the time
 * measure's EnsureTimePassed with MinimumInitialTime. Configuring the logger reads values from the
 * environment, localization and device-id providers. UpdateData also subscribes to login events,
 * so data that needs authentication is refreshed after a user logs in.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Abstract so each concrete initializer supplies its LogCategory; every stage method is
    /// virtual, and an override that skips the base call also skips that stage's work.
    /// </summary>
    public abstract class ApplicationInitializer : IApplicationInitializer
    {
        /// <summary>
        /// 1500 milliseconds, handed to EnsureTimePassed at the end of InitializeApplication.
        /// </summary>
        public static readonly TimeSpan MinimumInitialTime = TimeSpan.FromMilliseconds(1500);

        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ICefRuntime cefRuntime;
        private readonly IHsLoggerHandler hsLoggerHandler;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IEnvironmentInfoProvider environmentInfoProvider;
        private readonly IEmbeddedResourceManager embeddedResourceManager;
        private readonly ILoggingManager loggingManager;
        private readonly ILogger logger;
        private readonly IDeviceIdProvider deviceIdProvider;
        private readonly IUserAuthenticator userAuthenticator;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly ILocalizationManager localizationManager;
        private readonly IApplicationDataUpdater applicationDataUpdater;
        private readonly IConnectionHealthCheckerManager connectionHealthCheckerManager;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly IStructuredLogging structuredLogging;

        public abstract string LogCategory { get; }

        /// <summary>
        /// Set only by InitializeUser, so it stays false until that stage has completed.
        /// </summary>
        public bool IsValidUser { get; private set; }

        public ApplicationInitializer(IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage, IHsLoggerHandler hsLoggerHandler, IEnvironmentInfoProvider environmentInfoProvider, ICefRuntime cefRuntime, IEmbeddedResourceManager embeddedResourceManager, ILoggingManager loggingManager, ILogger logger, IDeviceIdProvider deviceIdProvider, IUserAuthenticator userAuthenticator, IUserStoragePathProvider userStoragePathProvider, ILocalizationManager localizationManager, IApplicationDataUpdater applicationDataUpdater, IConnectionHealthCheckerManager connectionHealthCheckerManager, ISchedulerHelper schedulerHelper, IStructuredLogging structuredLogging)
        {
            this.connectionHealthChecker = connectionHealthChecker;
            this.preferencesDataStorage = preferencesDataStorage;
            this.hsLoggerHandler = hsLoggerHandler;
            this.environmentInfoProvider = environmentInfoProvider;
            this.cefRuntime = cefRuntime;
            this.embeddedResourceManager = embeddedResourceManager;
            this.loggingManager = loggingManager;
            this.logger = logger;
            this.deviceIdProvider = deviceIdProvider;
            this.userAuthenticator = userAuthenticator;
            this.userStoragePathProvider = userStoragePathProvider;
            this.localizationManager = localizationManager;
            this.applicationDataUpdater = applicationDataUpdater;
            this.connectionHealthCheckerManager = connectionHealthCheckerManager;
            this.schedulerHelper = schedulerHelper;
            this.structuredLogging = structuredLogging;
        }

        public virtual async Task InitializeApplication(CancellationToken cancellationToken)
        {
            // The measure is created before any stage and disposed by the using block even when a
            // stage throws or cancellation is raised.
            using (ITimeMeasure timeMeasure = schedulerHelper.StartTimeMeasure())
            {
                await InitializeConnectionHealthChecker();

                // Cancellation is checked only between stages; the token is never passed into a
                // stage, so a running stage finishes before a cancel takes effect.
                cancellationToken.ThrowIfCancellationRequested();

                Initialize();

                cancellationToken.ThrowIfCancellationRequested();

                // No check follows the user stage, so once it starts, user settings and the data
                // update also run before the token is looked at again.
                bool isValidUser = await InitializeUser();

                await InitializeUserRelatedSettings(isValidUser);

                await UpdateData();

                // A cancel requested during the user or data stages surfaces here as
                // OperationCanceledException, and the minimum-time wait is skipped.
                cancellationToken.ThrowIfCancellationRequested();

                // Uses the measure started at the top, so the wait is judged against the time
                // spent in all earlier stages.
                await timeMeasure.EnsureTimePassed(MinimumInitialTime);
            }
        }

        /// <summary>
        /// Hook for subclasses; the base ignores isValidUser and returns an already completed task,
        /// so awaiting it continues at once.
        /// </summary>
        public virtual Task InitializeUserRelatedSettings(bool isValidUser)
        {
            return Task.Delay(0);
        }

        public virtual async Task InitializeConnectionHealthChecker()
        {
            await connectionHealthCheckerManager.StartConnectionHealthChecker();
        }

        /// <summary>
        /// Preferences and environment info are initialized before ConfigureLogger, which reads
        /// OsVersion, SessionId and AppVersion from the environment provider and hands
        /// preferencesDataStorage to the logging manager. The logger handler starts last, after
        /// authentication is initialized.
        /// </summary>
        public virtual void Initialize()
        {
            preferencesDataStorage.Initialize();
            environmentInfoProvider.Initialize();
            ConfigureLogger();
            userStoragePathProvider.ClearCache();
            userStoragePathProvider.LogUserStoragePathInitialization();
            cefRuntime.Initialize();
            userAuthenticator.Initialize();
            hsLoggerHandler.Start();
        }

        public virtual void ConfigureLogger()
        {
            var platformInformation = GetLoggerPlatformInformation();

            loggingManager.Initialize(
                logger: logger,
                platformInformation: platformInformation,
                connectionHealthChecker: connectionHealthChecker,
                preferencesDataStorage: preferencesDataStorage);

            // The cast requires the logging manager to implement IObserver<CultureInfo>; otherwise
            // it throws InvalidCastException. Once subscribed, it receives each culture change the
            // localization manager pushes.
            localizationManager.CultureChanged.Subscribe((IObserver<CultureInfo>)loggingManager);

            structuredLogging.Log(ActionLogFieldValues.Load, ObjectLogFieldValues.Application, TriggerLogFieldValues.Automatism);
        }

        /// <summary>
        /// Platform is fixed to "windows", and Language is taken from the UI culture at
        /// configuration time; later changes reach the logging manager only through the
        /// CultureChanged subscription.
        /// </summary>
        protected PlatformInformation GetLoggerPlatformInformation()
        {
            var platformInformation = new PlatformInformation
            {
                Category = LogCategory,
                Platform = "windows",
                OsVersion = environmentInfoProvider.OsVersion,
                SessionId = environmentInfoProvider.SessionId,
                AppVersion = environmentInfoProvider.AppVersion,
                Language = localizationManager.CurrentUICulture.LoggableName(),
                DeviceId = deviceIdProvider.DeviceId
            };
            return platformInformation;
        }

        /// <summary>
        /// Stores the authenticator's result in IsValidUser and also returns it, so
        /// InitializeApplication can pass it straight to InitializeUserRelatedSettings.
        /// </summary>
        public virtual async Task<bool> InitializeUser()
        {
            var isValidUser = await userAuthenticator.CheckStoredAuthenticationDetailsAndInitializeUserStores();
            IsValidUser = isValidUser;
            return isValidUser;
        }

        public virtual async Task UpdateData()
        {
            // Data that needs no login is refreshed first, before the login subscription is set
            // up.
            await applicationDataUpdater.UpdateDataAsync();

            // Each login event is mapped to the stored user id, and Distinct drops ids already
            // seen. For example, logging in as A, then B, then A again triggers the authenticated
            // update twice. Each call of UpdateData adds another such subscription.
            userAuthenticator.AuthenticationResultCachedStream.Where(x => x.AuthenticationEvent == AuthenticationEvent.UserLoggedIn)
                .Select(_ => preferencesDataStorage.UserAccount.UserId)
                .Distinct()
                .Subscribe(_ =>
                {
                    // Started without awaiting, so the callback returns at once and the update
                    // runs on its own.
                    PerformActionAfterUserFirstLoginAsync().Forget();
                });
        }

        /// <summary>
        /// Logs the update action and then fetches the data that requires authentication.
        /// </summary>
        public virtual async Task PerformActionAfterUserFirstLoginAsync()
        {
            structuredLogging.Log(ActionLogFieldValues.Update, ObjectLogFieldValues.Data, TriggerLogFieldValues.Auto);
            await applicationDataUpdater.UpdateDataThatRequiresAuthenticationAsync();
        }
    }
}
