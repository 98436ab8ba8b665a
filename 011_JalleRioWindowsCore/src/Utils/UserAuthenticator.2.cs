using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Common.Interfaces.Platform;
using StoredAuthenticationStatus = JalleRio.Windows.Common.Models.StoredAuthenticationStatus;

namespace JalleRio.Windows.Core.Utils
{
    public abstract class UserAuthenticator : IUserAuthenticator
    {
        private const int AuthStateReady = 1;
        private const int AuthStateRefreshing = 2;

        private static readonly TimeSpan MinimumAuthTokenRefreshInterval;

        protected readonly IUserService userService;
        protected readonly IPreferencesDataStorage preferencesDataStorage;
        protected readonly ILoginLoggingHelper loginLoggingHelper;
        protected readonly ICsrfTokenProvider csrfTokenProvider;
        protected readonly ILorvinoStore lorvinoStore;
        protected readonly IEnvironmentInfoProvider environmentInfoProvider;
        protected readonly IGlobalCancellationCoordinator globalCancellationCoordinator;
        protected readonly ITranslationManager translationManager;
        protected readonly IFolderStore folderStore;
        protected readonly IServiceTokenStore serviceTokenStore;
        protected readonly ISchedulerHelper schedulerHelper;

        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly BehaviorSubject<UserAccount> licenseStatusUpdatedSubject;
        private readonly ReplaySubject<AuthenticationResult> authenticationResultReplaySubject;
        private readonly List<IDisposable> subscriptions;
        private IDisposable timer;
        private int refreshingAuthState = AuthStateReady;

        protected TimeSpan NormalRefreshInterval = new TimeSpan(0, 30, 0);
        protected TimeSpan RefreshIntervalWhenLorvinoAuthInvalidOrUserAccountInvalid = new TimeSpan(0, 5, 0);
        protected TimeSpan WaitingForConnectToInternetAfterSleepTimeSpan = TimeSpan.FromSeconds(30);

        static UserAuthenticator()
        {
            MinimumAuthTokenRefreshInterval = TimeSpan.FromHours(1);
        }

        public UserAuthenticator(
            IUserService userService,
            IPreferencesDataStorage preferencesDataStorage,
            ILoginLoggingHelper loginLoggingHelper,
            ICsrfTokenProvider csrfTokenProvider,
            ILorvinoStore lorvinoStore,
            IEnvironmentInfoProvider environmentInfoProvider,
            IGlobalCancellationCoordinator globalCancellationCoordinator,
            ITranslationManager translationManager,
            IFolderStore folderStore,
            IServiceTokenStore serviceTokenStore,
            IConnectionHealthChecker connectionHealthChecker,
            ISchedulerHelper schedulerHelper)
        {
            this.userService = userService;
            this.preferencesDataStorage = preferencesDataStorage;
            this.loginLoggingHelper = loginLoggingHelper;
            this.csrfTokenProvider = csrfTokenProvider;
            this.lorvinoStore = lorvinoStore;
            this.environmentInfoProvider = environmentInfoProvider;
            this.globalCancellationCoordinator = globalCancellationCoordinator;
            this.translationManager = translationManager;
            this.folderStore = folderStore;
            this.serviceTokenStore = serviceTokenStore;
            this.schedulerHelper = schedulerHelper;
            this.localCancellationCoordinator =
                globalCancellationCoordinator.GetLocalCancellationCoordinator(CancellationReason.Exit | CancellationReason.Logout);

            this.IsUserAllowedToRunDesktop = true;

            // Starts with null, so a new subscriber sees null until the first licence update.
            this.licenseStatusUpdatedSubject = new BehaviorSubject<UserAccount>(null);
            // Replays only the latest result, so a late subscriber such as a startup view still
            // gets the current login state.
            this.authenticationResultReplaySubject = new ReplaySubject<AuthenticationResult>(1);

            subscriptions = new List<IDisposable>
            {
                /// when connectivity has been returned, it may be that in the time it was being checked, the
                /// auth timer triggered, so in this case, we shouldn't try to refresh auth
                connectionHealthChecker.StatusChanged
                    .Where(isOnline => isOnline)
                    .ObserveOn(schedulerHelper.TimerScheduler)
                    .Subscribe(_ =>
                    {
                        // Without a stored session there is nothing to refresh, and a refresh here
                        // would only report NotLoggedIn.
                        if (IsExistingToken())
                        {
                            // Refreshes on reconnect only if the last successful refresh is at
                            // least an hour old. For example, with a success at 10:00 and the
                            // connection back at 10:40, nothing runs and the pending timer stays
                            // in charge; at 11:05 a refresh starts.
                            if (preferencesDataStorage.LastSuccessfulAuthTokenRefreshUtcTime.Add(MinimumAuthTokenRefreshInterval) <= DateTime.UtcNow)
                            {
                                RefreshAndScheduleNextUserAuthAndUserAccountRefresh().Forget();
                            }
                        }
                    })
            };
        }

        public bool IsUserAllowedToRunDesktop { get; protected set; }

        public bool IsStartupAuthentication { get; protected set; }

        public IObservable<UserAccount> LicenseStateUpdated
        {
            get { return this.licenseStatusUpdatedSubject; }
        }

        public IObservable<AuthenticationResult> AuthenticationResultCachedStream
        {
            get { return authenticationResultReplaySubject; }
        }

        public void Initialize()
        {
            this.csrfTokenProvider.GenerateNewCsrfToken();
        }

        public async Task LoginWithLorvinoCredentialsAsync(
            string username,
            string password)
        {
            var newSession = await this.userService.LoginWithUserNameAndPasswordAsync(username, password);
            await AfterLoginWithCredentials(newSession, AuthTypeLogFieldValues.Internal);
        }

        public async Task LoginWithFacebookAccessTokenAsync(
            string facebookAccessToken,
            string version)
        {
            var result = await this.userService.LoginWithFacebookAsync(facebookAccessToken, version);
            if (result == null)
            {
                this.authenticationResultReplaySubject.OnNext(new AuthenticationResult(AuthenticationEvent.Error, AuthTypeLogFieldValues.Facebook));
                return;
            }

            if (!result.Success)
            {
                var errorResult = new AuthenticationResult(AuthenticationEvent.Error, AuthTypeLogFieldValues.Facebook);
                // Only this server error code gets a translated, user-readable message; every
                // other failure is published as a plain error.
                if (result.ErrorCode == "1001")
                {
                    errorResult.UserFriendlyErrorMessage = this.translationManager.GetTranslation("FacebookUserAssociationErrorErrorMessage");
                }

                this.authenticationResultReplaySubject.OnNext(errorResult);
                return;
            }

            await AfterLoginWithCredentials(result.ValidLoggedInSessionData, AuthTypeLogFieldValues.Facebook);
        }

        public virtual async Task AfterLoginWithCredentials(
            SessionData newSession,
            AuthTypeLogFieldValues authType)
        {
            // Credentials are stored only after the server session proves valid, so a failed login
            // leaves the saved session untouched.
            if (!newSession.IsValidLoggedInSession())
            {
                this.authenticationResultReplaySubject.OnNext(new AuthenticationResult(AuthenticationEvent.Error, authType));
                return;
            }

            this.preferencesDataStorage.SessionData = newSession;
            var refreshSuccess = await RefreshUserAccountAsync();
            if (!refreshSuccess)
            {
                this.authenticationResultReplaySubject.OnNext(new AuthenticationResult(AuthenticationEvent.UserAccountError, authType));
                return;
            }

            if (!this.IsUserAllowedToRunDesktop)
            {
                var result = new AuthenticationResult(AuthenticationEvent.UserNotAllowedError, authType);

                // A user without a desktop licence has the fresh session wiped before the error is
                // published, so the next startup does not find it.
                this.preferencesDataStorage.Clear();
                this.authenticationResultReplaySubject.OnNext(result);
                return;
            }

            // Preferences are saved, and the stores initialized, before LoggedIn is published, so
            // listeners see ready stores.
            this.preferencesDataStorage.SaveUserPreferences();
            await this.lorvinoStore.Initialize();
            this.folderStore.Initialize();

            this.authenticationResultReplaySubject.OnNext(new AuthenticationResult(AuthenticationEvent.LoggedIn, authType));
            ScheduleNextUserAuthAndUserAccountRefresh(true);
        }

        public async Task<StoredAuthenticationStatus> GetStoredAuthenticationStatus()
        {
            var status = StoredAuthenticationStatus.Error;

            // Both a session with an id and auth value and a cached account must exist. Otherwise
            // the result is Error, which the caller treats as logged out.
            if (IsExistingToken() && IsExistingUserAccount())
            {
                /// at startup, check if there's a license right away (using stored authtoken data)
                /// if not, notify user (e.g. maybe license has expired since the last login attempt)
                UpdateUserAccountLicenseState(atStartup: true);
                // An account whose licence does not allow the desktop stops here with Error, and
                // no server refresh or timer is started.
                if (!this.IsUserAllowedToRunDesktop)
                {
                    return status;
                }

                /// we return this based on session data's status, however we want to do a full 
                /// authentication operation before we return, hence why we use a variable to store 
                /// type of authentication before doing the authentication refresh operation 
                var initialAuthStatus = preferencesDataStorage.SessionData.GetSessionStatus();

                /// if the token is valid (doesn't need refreshing) this operation returns instantaneously
                /// so this local reassigned status variable will still have ContainsValidSession. 
                /// if not, it will return after trying to refresh. The refresh will of course either fail 
                /// (and set local status to Error or SessionExpired depending) or succeed if a silent refresh 
                /// with the server is possible (e.g. maybe the user never logged out from e.g. website, so a 
                /// refresh will probably return a valid user token.)
                var result = await this.RefreshStoredAuthTokenAndUserAccountAsync(CancellationToken.None);
                // The timer is scheduled here whatever the result, so a session that failed to
                // refresh at startup is retried in 5 minutes.
                ScheduleNextUserAuthAndUserAccountRefresh(result == RefreshStoredAuthAndAccountResult.Completed);

                /// if session has expired request re-login
                if (result == RefreshStoredAuthAndAccountResult.UserLoggedOut || result == RefreshStoredAuthAndAccountResult.UserAccountExpired)
                {
                    return StoredAuthenticationStatus.SessionExpired;
                }

                // The status taken before the refresh is returned unless the refresh showed the
                // session or licence is gone, so a network failure at startup does not log the
                // user out.
                return initialAuthStatus;
            }

            return status;
        }

        public async Task<bool> CheckStoredAuthenticationDetailsAndInitializeUserStores()
        {
            var status = await GetStoredAuthenticationStatus();

            var result = AuthenticationEvent.LoggedOut;
            bool isLoggedInUsingStoredSessionData = false; 
            var isSessionExpired = false;
            switch (status)
            {
                case StoredAuthenticationStatus.ContainsValidSession:
                    result = AuthenticationEvent.LoggedIn;
                    isLoggedInUsingStoredSessionData = true;
                    break;
                case StoredAuthenticationStatus.SessionExpired:
                    result = AuthenticationEvent.LoggedOut;
                    isSessionExpired = true;
                    break;
            }

            var success = result == AuthenticationEvent.LoggedIn;

            if (success)
            {
                await this.lorvinoStore.Initialize();
                this.folderStore.Initialize();
            }

            this.authenticationResultReplaySubject.OnNext(new AuthenticationResult(result, AuthTypeLogFieldValues.Internal)
            {
                IsLoggedInUsingStoredSessionData = isLoggedInUsingStoredSessionData,
                IsSessionExpired = isSessionExpired
            });

            return success;
        }

        public virtual async Task RefreshAndScheduleNextUserAuthAndUserAccountRefresh()
        {
            // Only one refresh runs at a time: the state is swapped to Refreshing and the old
            // value checked in one atomic step, so a timer tick and a reconnect that fire together
            // cannot both start a refresh. A call that finds the state already Refreshing returns
            // at once and schedules nothing, because the running refresh schedules the next timer
            // itself.
            var originalSingletonState = Interlocked.Exchange(ref this.refreshingAuthState, AuthStateRefreshing);
            if (originalSingletonState != AuthStateReady)
            {
                return;
            }

            try
            {
                var result = await this.localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(
                    this.RefreshStoredAuthTokenAndUserAccountAsync,
                    RefreshStoredAuthAndAccountResult.Cancelled);

                switch (result)
                {
                    // Cancelled means logout or exit cancelled the refresh, so no new timer is
                    // scheduled.
                    case RefreshStoredAuthAndAccountResult.Cancelled:
                        return;
                    case RefreshStoredAuthAndAccountResult.UserLoggedOut:
                        // A refresh that finds the user not logged in ends in a full logout with
                        // IsSessionExpired set, so listeners can ask for a new login.
                        await Logout(isSessionExpired: true);
                        return;
                    default:
                        // This covers a failed refresh call, a failed account fetch, an expired
                        // account and a success. All of them keep the timer running, and only
                        // Completed counts as a success.
                        ScheduleNextUserAuthAndUserAccountRefresh(result == RefreshStoredAuthAndAccountResult.Completed);
                        break;
                }
            }
            finally
            {
                // The state is set back to Ready in finally, so an exception or an early return
                // cannot leave it stuck at Refreshing, which would block every later refresh.
                Interlocked.Exchange(ref this.refreshingAuthState, AuthStateReady);
            }
        }

        /// <summary>
        /// Schedules the next auth token and user account refresh, sooner when the previous refresh did not succeed.
        /// </summary>
        /// <param name="isAuthAndUserAccountPreviouslyRefreshed">Whether the previous auth and user account refresh succeeded</param>
        public virtual void ScheduleNextUserAuthAndUserAccountRefresh(bool isAuthAndUserAccountPreviouslyRefreshed)
        {
            if (isAuthAndUserAccountPreviouslyRefreshed)
            {
                // Only successful refreshes move this timestamp, so the reconnect handler keeps
                // trying while refreshes keep failing.
                preferencesDataStorage.LastSuccessfulAuthTokenRefreshUtcTime = DateTime.UtcNow;
            }
            
            // After a success the next refresh is in 30 minutes; after a failed refresh call or a
            // failed account fetch it is in 5 minutes, so the app retries sooner.
            var timeToWait = isAuthAndUserAccountPreviouslyRefreshed
                ? NormalRefreshInterval
                : RefreshIntervalWhenLorvinoAuthInvalidOrUserAccountInvalid;

            // Each call replaces the field with a new timer subscription and does not dispose the
            // previous one. Logout and Dispose only stop the timer held in the field at that
            // moment.
            this.timer = Observable
                .Timer(timeToWait, schedulerHelper.TimerScheduler)
                .Subscribe(_ => { RefreshAndScheduleNextUserAuthAndUserAccountRefresh().Forget(); });
        }

        public virtual async Task Logout(bool isSessionExpired = false)
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
            }

            // Cancellation runs first, so any refresh in progress ends as Cancelled instead of
            // writing session data over the cleared preferences.
            await this.globalCancellationCoordinator.CancelAsync(CancellationReason.Logout);
            // Descriptors are saved before Reinitialize clears preferences and before they are
            // reset in memory.
            await this.lorvinoStore.SaveLorvinoDescriptors();
            this.Reinitialize();
            this.lorvinoStore.ResetLorvinoDescriptors();
            this.folderStore.Clear();
            // A new session id and a new CSRF token from Reinitialize keep the next login apart
            // from this session.
            this.environmentInfoProvider.GenerateNewSessionId();
            this.serviceTokenStore.Clear();

            var authResult = new AuthenticationResult(AuthenticationEvent.LoggedOut, AuthTypeLogFieldValues.Internal)
            {
                /// log-out happens when the token expired and the refresh tokent isn't valid anymore
                IsSessionExpired = isSessionExpired
            };

            this.authenticationResultReplaySubject.OnNext(authResult);
        }

        public void Reinitialize()
        {
            this.preferencesDataStorage.Clear();
            this.Initialize();
        }

        public virtual async Task<RefreshStoredAuthAndAccountResult> RefreshStoredAuthTokenAndUserAccountAsync(CancellationToken cancellationToken)
        {
            // The refresh call is made without the cancellation token, so cancelling only stops
            // the wait inside ExecuteUntilCompletionOrCancellationAsync.
            var refreshAuthTokenCallResult = await RefreshAuthTokenAsync(isLoggingEnabled: true);

            if (refreshAuthTokenCallResult == SessionLoggedInStatus.RefreshCallFailed)
            {
                return RefreshStoredAuthAndAccountResult.RefreshAuthTokenFailed;
            }

            if (refreshAuthTokenCallResult == SessionLoggedInStatus.NotLoggedIn)
            {
                return RefreshStoredAuthAndAccountResult.UserLoggedOut;
            }

            var refreshAccountSuccess = await RefreshUserAccountAsync();

            if (!refreshAccountSuccess)
            {
                return RefreshStoredAuthAndAccountResult.RefreshUserAccountFailed;
            }

            // IsUserAllowedToRunDesktop was just updated from the fetched account by
            // RefreshUserAccountAsync.
            if (!this.IsUserAllowedToRunDesktop)
            {
                return RefreshStoredAuthAndAccountResult.UserAccountExpired;
            }

            return RefreshStoredAuthAndAccountResult.Completed;
        }

        public virtual async Task<bool> RefreshUserAccountAsync()
        {
            var userAccount = await this.userService.GetAccountForCurrentUserAsync(
                this.preferencesDataStorage.SessionData, 
                preferencesDataStorage.GetEffectiveLicenseInformation);

            // A null account leaves the cached account and licence state unchanged.
            if (userAccount == null)
            {
                return false;
            }

            this.preferencesDataStorage.UserAccount = userAccount;

            // need to overwrite json everytime since RefreshUserAccountAsync may return newer UserAccount data than what's in StoredUserAccountJson
            this.preferencesDataStorage.UserAccountJson = userAccount.UserAccountJson;
            this.UpdateUserAccountLicenseState(false);
            return true;
        }

        public virtual async Task<bool> RefreshUserNameAsync()
        {
            var newUserName = await this.userService.RefreshUserNameAsync(this.preferencesDataStorage.SessionData);

            // A new name is dropped when no account is cached to hold it.
            if (newUserName == null || this.preferencesDataStorage.UserAccount == null)
            {
                return false;
            }

            this.preferencesDataStorage.UserAccount.UserName = newUserName;
            return true;
        }

        public virtual async Task<SessionLoggedInStatus> RefreshAuthTokenAsync(bool isLoggingEnabled = false)
        {
            // Returns NotLoggedIn without a server call when no session or account is stored.
            if (!IsExistingToken() || !IsExistingUserAccount())
            {
                return SessionLoggedInStatus.NotLoggedIn;
            }

            if (isLoggingEnabled)
            {
                this.loginLoggingHelper.LogLoginProcess(
                    AuthTypeLogFieldValues.Internal,
                    StatusLogFieldValues.Started,
                    isSilent: true);
            }

            var loggedInSessionData =
                await this.userService.RefreshAuthTokenAsync(this.preferencesDataStorage.SessionData);

            if (loggedInSessionData.IsValidLoggedInSession())
            {
                if (isLoggingEnabled)
                {
                    this.loginLoggingHelper.LogLoginProcess(
                        AuthTypeLogFieldValues.Internal,
                        StatusLogFieldValues.Successful,
                        isSilent: true);
                }

                // The stored session is replaced only by a valid one, so a failed refresh keeps
                // the old tokens for a later try.
                this.preferencesDataStorage.SessionData = loggedInSessionData;
            }
            else if (isLoggingEnabled)
            {
                this.loginLoggingHelper.LogLoginProcess(
                    AuthTypeLogFieldValues.Internal,
                    StatusLogFieldValues.Cancelled,
                    isSilent: true,
                    reason: ErrorLogFieldValues.Expired);
            }

            // The result comes from the server reply, not from what was stored.
            return loggedInSessionData.IsLoggedIn();
        }

        // it only notifies the subscribers of the license state because there might be some stuff we want to do when the license state changes  
        // e.g. logout user through some sort of mechanism, button etc.
        public virtual void UpdateUserAccountLicenseState(bool atStartup)
        {
            var userAccount = this.preferencesDataStorage.UserAccount;
            // This requires a cached account; userAccount is read without a null check.
            var licenseData = GetLicenseData(userAccount.EffectiveLicenseInformation);

            IsStartupAuthentication = atStartup;
            IsUserAllowedToRunDesktop = licenseData.IsAllowed;

            // Publishes even when the licence state is unchanged, so listeners receive every
            // refresh.
            this.licenseStatusUpdatedSubject.OnNext(userAccount);
        }

        private bool IsExistingToken()
        {
            return this.preferencesDataStorage.SessionData != null &&
                !string.IsNullOrEmpty(preferencesDataStorage.SessionData.AuthSessionId) &&
                !string.IsNullOrEmpty(preferencesDataStorage.SessionData.LorvinoAuth);
        }

        private bool IsExistingUserAccount()
        {
            return this.preferencesDataStorage.UserAccount != null;
        }

        public void Dispose()
        {
            // Completing the result stream ends its subscribers before the timer and the reconnect
            // subscription are released.
            this.authenticationResultReplaySubject.OnCompleted();
            timer?.Dispose();
            subscriptions.DisposeAll();
            subscriptions.Clear();
        }

        public virtual LicenseDataDescriptor GetLicenseData(LicenseInformation licenseInfo)
        {
            var hasText = false;
            var isAllowed = false;

            var expiryDate = DateTime.MinValue;
            // Any licence information present counts as allowed, whatever its expiry date; a
            // missing one gives not allowed and DateTime.MinValue.
            if (licenseInfo != null)
            {
                hasText = true;
                isAllowed = true;

                expiryDate = licenseInfo.ValidUntil.GetDateTimeWithDateSupport();
            }

            return new LicenseDataDescriptor(hasText, isAllowed, expiryDate);
        }
    }
}
