/*
 * Keeps a user's sign-in session current: it logs in with credentials, restores a stored session
 * at start-up, refreshes the auth token and user account on a timer, and logs out. Session data,
 * the user account and the last refresh time all live in preferencesDataStorage, which every path
 * reads and writes. Results are pushed on a BehaviorSubject of AuthenticationResult, and each
 * license check pushes the account on a second subject. The refresh timer fires once and is
 * re-armed after each refresh. The refreshingAuthState flag lets only one refresh run at a time,
 * whether the timer or a reconnect started it.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces.Threading;

namespace JalleRio.Windows.Core.Utils
{
    public abstract partial class UserAuthenticator : IUserAuthenticator, IDisposable
    {
        /// <summary>
        /// Gate for the reconnect handler. With a last successful refresh at 10:00, coming back
        /// online at 10:45 does nothing, but at 11:05 a refresh starts.
        /// </summary>
        private static readonly TimeSpan MinimumAuthTokenRefreshInterval = TimeSpan.FromHours(1);
        /// <summary>
        /// The two values of refreshingAuthState, which are swapped with Interlocked so that only
        /// one refresh runs at a time.
        /// </summary>
        private const int WaitingForRefreshingAuth = 1;
        private const int RefreshingAuth = 2;
        private readonly IUserService userService;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly ILoginLoggingHelper loginLoggingHelper;
        private readonly ICsrfTokenProvider csrfTokenProvider;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IEnvironmentInfoProvider environmentInfoProvider;
        private readonly IGlobalCancellationCoordinator globalCancellationCoordinator;
        private readonly IFolderStore folderStore;
        private readonly IServiceTokenStore serviceTokenStore;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly ISingleExecutor loginExecutor;
        /// <summary>
        /// Subscription of the pending one-shot refresh timer. It is swapped atomically in
        /// ScheduleNextUserAuthAndUserAccountRefresh and disposed on logout and in Dispose.
        /// </summary>
        private IDisposable timer;
        private readonly List<IDisposable> subscriptions;
        private int refreshingAuthState = WaitingForRefreshingAuth;

        /// <summary>
        /// Starts as null. Being a BehaviorSubject, it gives new subscribers the last account
        /// passed to UpdateUserAccountLicenseState.
        /// </summary>
        protected readonly BehaviorSubject<UserAccount> licenseStatusUpdatedSubject;
        /// <summary>
        /// Starts as UserLoggedOut with auth type None, so CurrentAuthenticationStatus is never
        /// null before the first login.
        /// </summary>
        protected readonly BehaviorSubject<AuthenticationResult> authenticationResultStream;

        /// <summary>
        /// Timer delay after a fully successful refresh. The shorter delay below is used after any
        /// other result that still schedules a retry.
        /// </summary>
        protected virtual TimeSpan NormalRefreshInterval { get; } = new TimeSpan( 0, 30, 0 );
        protected virtual TimeSpan RefreshIntervalWhenLorvinoAuthInvalidOrUserAccountInvalid { get; } = new TimeSpan( 0, 5, 0 );
        protected virtual TimeSpan WaitingForConnectToInternetAfterSleepTimeSpan { get; } = TimeSpan.FromSeconds( 30 );
        public virtual bool IsUserAllowedToRunDesktop { get; protected set; }
        public bool IsStartupAuthentication { get; protected set; }

        public IObservable<UserAccount> LicenseStateUpdated => licenseStatusUpdatedSubject;
        public IObservable<AuthenticationResult> AuthenticationResultCachedStream => authenticationResultStream;
        public AuthenticationResult CurrentAuthenticationStatus => authenticationResultStream.Value;


        public UserAuthenticator( IUserService userService, IPreferencesDataStorage preferencesDataStorage,
            ILoginLoggingHelper loginLoggingHelper, ICsrfTokenProvider csrfTokenProvider, ILorvinoStore lorvinoStore,
            IEnvironmentInfoProvider environmentInfoProvider,
            IGlobalCancellationCoordinator globalCancellationCoordinator, IFolderStore folderStore,
            IServiceTokenStore serviceTokenStore, IConnectionHealthChecker connectionHealthChecker,
            ISchedulerHelper schedulerHelper, ISingleExecutor loginExecutor )
        {
            this.userService = userService;
            this.preferencesDataStorage = preferencesDataStorage;
            this.loginLoggingHelper = loginLoggingHelper;
            this.csrfTokenProvider = csrfTokenProvider;
            this.lorvinoStore = lorvinoStore;
            this.environmentInfoProvider = environmentInfoProvider;
            this.globalCancellationCoordinator = globalCancellationCoordinator;
            this.folderStore = folderStore;
            this.serviceTokenStore = serviceTokenStore;
            this.schedulerHelper = schedulerHelper;
            this.loginExecutor = loginExecutor;
            // Coordinator used to run timer-driven refreshes, created for the Exit and Logout
            // reasons. A cancelled run yields RefreshStoredAuthAndAccountResult.Cancelled.
            this.localCancellationCoordinator = globalCancellationCoordinator.GetLocalCancellationCoordinator( CancellationReason.Exit | CancellationReason.Logout );
            IsUserAllowedToRunDesktop = true;

            licenseStatusUpdatedSubject = new BehaviorSubject<UserAccount>( null );
            authenticationResultStream = new BehaviorSubject<AuthenticationResult>( new AuthenticationResult( AuthenticationEvent.UserLoggedOut, AuthTypeLogFieldValues.None ) );

            subscriptions = new List<IDisposable>
            {
                connectionHealthChecker.StatusChanged.Where( isOnline => isOnline ).ObserveOn( schedulerHelper.TimerScheduler ).Subscribe( _ =>
                {
                    // Runs on each change to online. A refresh starts only when a full token is
                    // stored and the last successful refresh is at least
                    // MinimumAuthTokenRefreshInterval old.
                    if ( IsExistingToken() && preferencesDataStorage.LastSuccessfulAuthTokenRefreshUtcTime.Add( MinimumAuthTokenRefreshInterval ) <= DateTime.UtcNow )
                        RefreshAndScheduleNextUserAuthAndUserAccountRefresh().Forget();
                })
            };
        }


        public void Initialize()
        {
            // Also called from Reinitialize, so a new CSRF token is made each time the stored
            // preferences are cleared.
            csrfTokenProvider.GenerateNewCsrfToken();
        }

        public async Task LoginWithLorvinoCredentialsAsync( string username, string password )
        {
            try
            {
                // Any exception from the service call or from AfterLoginWithCredentials ends up in
                // the catch below as AuthenticationFailed, carrying the exception.
                AuthTypeLogFieldValues authType = AuthTypeLogFieldValues.LorvinoAuthentication;
                SessionData newSession = await userService.LoginWithUserNameAndPasswordAsync( username, password );
                await AfterLoginWithCredentials( newSession, authType );
            }
            catch ( Exception exception )
            {
                // When login fails we can't logout, since that might revoke the stored token and expire the session in DB.
                // At the time of login failure the stored token should contain the last known valid unexpired token.
                authenticationResultStream.OnNext( new AuthenticationResult( AuthenticationEvent.AuthenticationFailed, AuthTypeLogFieldValues.LorvinoAuthentication )
                {
                    Exception = exception
                } );
            }
        }

        public virtual async Task AfterLoginWithCredentials( SessionData newSession, AuthTypeLogFieldValues authType )
        {
            // Only one login runs at a time. A caller that can't acquire the executor, or that
            // arrives when a valid licensed login already exists, returns with no event published.
            using ( var loginAttempt = loginExecutor.TryToAcquireAsDisposable()
                )
            {
                if ( loginAttempt.IsAcquired && !authenticationResultStream.Value.IsLoggedInWithValidLicense() )
                {
                    if ( !newSession.IsValidLoggedInSession() )
                    {
                        authenticationResultStream.OnNext( new AuthenticationResult( AuthenticationEvent.AuthenticationFailed, authType ) );
                    }
                    else
                    {
                        // Stored before the account refresh because RefreshUserAccountAsync reads
                        // the session from preferencesDataStorage.
                        preferencesDataStorage.SessionData = newSession;

                        // Need to refresh user account, because the SessionData may belong to a different user
                        var refreshUserAccountResult = await RefreshUserAccountAsync();

                        // On failure the new session stays stored. Only the event tells
                        // subscribers that the login did not complete.
                        if ( !refreshUserAccountResult )
                        {
                            authenticationResultStream.OnNext( new AuthenticationResult( AuthenticationEvent.UserAccountRefreshFailed, authType ) );
                        }
                        else
                        {
                            AuthenticationResult authResult;
                            // This flag was just set by RefreshUserAccountAsync through
                            // UpdateUserAccountLicenseState(false).
                            if ( !IsUserAllowedToRunDesktop )
                            {
                                authResult = new AuthenticationResult( AuthenticationEvent.UserLoggedInWithInvalidLicense, authType );
                                // The user has no right to run the desktop, so stored session and
                                // account data are cleared. The next start-up therefore finds no
                                // stored token and reports NotFound.
                                preferencesDataStorage.Clear();
                                authenticationResultStream.OnNext( authResult );
                            }
                            else
                            {
                                preferencesDataStorage.SaveUserPreferences();
                                // Stores are initialized before UserLoggedIn is published, so
                                // subscribers to the event find them ready.
                                await InitializeAfterLogin();
                                authResult = new AuthenticationResult( AuthenticationEvent.UserLoggedIn, authType );
                                authenticationResultStream.OnNext( authResult );
                                // Passing true stamps LastSuccessfulAuthTokenRefreshUtcTime and
                                // arms the timer at NormalRefreshInterval.
                                ScheduleNextUserAuthAndUserAccountRefresh( true );
                            }
                        }
                    }
                }
            }
        }

        public virtual async Task InitializeAfterLogin()
        {
            // Wait until lorvinoStore is initialized because folderStore calls the token provider that uses this data.
            await lorvinoStore.Initialize();
            // Started only after lorvinoStore.Initialize has finished, as the comment above
            // requires.
            folderStore.Initialize();
        }

        /// <summary>
        /// Returns NotFound unless both a full token and an account are stored. Otherwise it
        /// returns the status of the stored session as read before the refresh, changed to Expired
        /// only when the refresh reports UserLoggedOut or UserAccountExpired.
        /// </summary>
        public async Task<StoredAuthenticationStatus> GetStoredAuthenticationStatus()
        {
            if ( IsExistingToken() && IsExistingUserAccount() )
            {
                // This sets IsUserAllowedToRunDesktop from the stored account before any network
                // call. A stored account whose licence does not allow the desktop ends as
                // NotFound without contacting the server.
                UpdateUserAccountLicenseState( true );
                if ( !IsUserAllowedToRunDesktop )
                    return StoredAuthenticationStatus.NotFound;

                // Read before the refresh replaces the session. If the refresh fails with
                // RefreshAuthTokenFailed or RefreshUserAccountFailed, this earlier status is
                // returned unchanged, so a stored login can still be used while offline.
                var sessionStatus = preferencesDataStorage.SessionData.GetSessionStatus();

                // Unlike the timer path, this call is not wrapped in the cancellation coordinator.
                var refreshTokenResult = await RefreshStoredAuthTokenAndUserAccountAsync( CancellationToken.None );

                // A timer is armed for every outcome: NormalRefreshInterval after Completed, and
                // the shorter retry interval after any other result.
                ScheduleNextUserAuthAndUserAccountRefresh( refreshTokenResult == RefreshStoredAuthAndAccountResult.Completed );

                if ( refreshTokenResult == RefreshStoredAuthAndAccountResult.UserLoggedOut
                     || refreshTokenResult == RefreshStoredAuthAndAccountResult.UserAccountExpired )
                    return StoredAuthenticationStatus.Expired;

                return sessionStatus;
            }

            return StoredAuthenticationStatus.NotFound;
        }

        /// <summary>
        /// Checks if there is a stored token and user account. If found, check if they're still valid and 
        /// initialize the required stores to allow the user to use the application without logging in again.
        /// </summary>
        /// <returns>true if user is allowed to enter the application with the stored data, false otherwise.</returns>
        public async Task<bool> CheckStoredAuthenticationDetailsAndInitializeUserStores()
        {
            StoredAuthenticationStatus status = await GetStoredAuthenticationStatus();
            AuthenticationEvent authEvent = AuthenticationEvent.UserLoggedOut;
            bool isLoggedInUsingStoredSessionData = false;
            bool isSessionExpired = false;
            // Any status other than LoggedIn or Expired, such as NotFound, falls
            // through as a plain LoggedOut with both flags false.
            switch ( status )
            {
                case StoredAuthenticationStatus.LoggedIn:
                    authEvent = AuthenticationEvent.UserLoggedIn;
                    isLoggedInUsingStoredSessionData = true;
                    break;
                case StoredAuthenticationStatus.Expired:
                    authEvent = AuthenticationEvent.UserLoggedOut;
                    isSessionExpired = true;
                    break;
            }

            // Only StoredAuthenticationStatus.LoggedIn leads to this branch. Expired, NotFound and
            // every other status clear the stored preferences below.
            var isLoggedIn = authEvent == AuthenticationEvent.UserLoggedIn;
            if ( isLoggedIn )
            {
                await lorvinoStore.Initialize();
                folderStore.Initialize();
            }
            else
            {
                // we can clear these data here because we don't need them to refresh token and the user is no longer allowed to use the app
                preferencesDataStorage.Clear();
            }

            // The event always carries LorvinoAuthentication, and both flags record which case in
            // the switch above was taken.
            authenticationResultStream.OnNext( new AuthenticationResult( authEvent, AuthTypeLogFieldValues.LorvinoAuthentication )
            {
                IsLoggedInUsingStoredSessionData = isLoggedInUsingStoredSessionData,
                IsSessionExpired = isSessionExpired
            } );
            return isLoggedIn;
        }

        public virtual void ScheduleNextUserAuthAndUserAccountRefresh( bool isAuthAndUserAccountPreviouslyRefreshed )
        {
            // Only a fully completed refresh moves this time forward. The reconnect handler
            // compares against it, so after failed refreshes it keeps the time of the last
            // success.
            if ( isAuthAndUserAccountPreviouslyRefreshed )
                preferencesDataStorage.LastSuccessfulAuthTokenRefreshUtcTime = DateTime.UtcNow;

            // For example, true arms a 30-minute timer and false a 5-minute one, using the default
            // property values.
            var refreshInterval = isAuthAndUserAccountPreviouslyRefreshed ? NormalRefreshInterval : RefreshIntervalWhenLorvinoAuthInvalidOrUserAccountInvalid;
            // The previous subscription is disposed when the field is replaced. The timer
            // fires once, and the next timer is created only by the refresh that follows it.
            var newTimer = Observable.Timer( refreshInterval, schedulerHelper.TimerScheduler ).Subscribe( _ => RefreshAndScheduleNextUserAuthAndUserAccountRefresh().Forget() );
            Interlocked.Exchange( ref timer, newTimer )?.Dispose();
        }

        /// <summary>
        /// Optionally refresh tokens and schedule the next refresh to happen later
        /// </summary>
        public virtual async Task RefreshAndScheduleNextUserAuthAndUserAccountRefresh()
        {
            // The exchange sets the state to RefreshingAuth and returns the old value. Only a
            // caller that saw WaitingForRefreshingAuth goes on, so an overlapping timer or
            // reconnect call returns at once without scheduling anything.
            if ( Interlocked.Exchange( ref refreshingAuthState, RefreshingAuth ) == WaitingForRefreshingAuth )
            {
                try
                {
                    // If Exit or Logout cancels the run, the fallback Cancelled is returned. In
                    // that case neither a logout nor a new timer follows, and the refresh chain
                    // stops.
                    var refreshAuthAndAccountResult = await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync( RefreshStoredAuthTokenAndUserAccountAsync,
                        RefreshStoredAuthAndAccountResult.Cancelled );
                    if ( refreshAuthAndAccountResult != RefreshStoredAuthAndAccountResult.Cancelled )
                    {
                        // Only a logged-out session forces a logout, marked as expired.
                        // UserAccountExpired and the two failure results just schedule a retry at
                        // the shorter interval.
                        if ( refreshAuthAndAccountResult == RefreshStoredAuthAndAccountResult.UserLoggedOut )
                            await LogoutAsync( true );
                        else
                            ScheduleNextUserAuthAndUserAccountRefresh( refreshAuthAndAccountResult == RefreshStoredAuthAndAccountResult.Completed );
                    }
                }
                finally
                {
                    // Reset in finally so that an exception in the refresh does not leave the
                    // guard stuck and block every later refresh.
                    Interlocked.Exchange( ref refreshingAuthState, WaitingForRefreshingAuth );
                }
            }
        }

        public virtual async Task LogoutAsync( bool isSessionExpired = false )
        {
            // The pending timer is stopped first, so no new refresh is scheduled to fire while
            // state is being torn down.
            timer?.Dispose();
            await globalCancellationCoordinator.CancelAsync( CancellationReason.Logout );
            // Descriptors are saved before ResetLorvinoDescriptors discards them from memory.
            await lorvinoStore.SaveLorvinoDescriptors();
            // Clears the stored preferences and makes a new CSRF token before the stores are
            // reset.
            Reinitialize();
            lorvinoStore.ResetLorvinoDescriptors();
            folderStore.Clear();
            environmentInfoProvider.GenerateNewSessionId();
            serviceTokenStore.Clear();

            // Auth type None matches the value the stream starts with in the constructor.
            var authenticationResult = new AuthenticationResult( AuthenticationEvent.UserLoggedOut, AuthTypeLogFieldValues.None )
            {
                IsSessionExpired = isSessionExpired
            };
            authenticationResultStream.OnNext( authenticationResult );
        }

        public void Reinitialize()
        {
            preferencesDataStorage.Clear();
            Initialize();
        }

        public virtual async Task<RefreshStoredAuthAndAccountResult> RefreshStoredAuthTokenAndUserAccountAsync( CancellationToken cancellationToken )
        {
            // LoggedOut is returned without a network call when no token or account is stored.
            SessionLoggedInStatus status = await RefreshAuthTokenAsync( true );

            // Unknown means the server gave no clear answer. The stored session is left as it was,
            // and the caller retries later.
            if ( status == SessionLoggedInStatus.Unknown )
                return RefreshStoredAuthAndAccountResult.RefreshAuthTokenFailed;

            if ( status == SessionLoggedInStatus.LoggedOut )
                return RefreshStoredAuthAndAccountResult.UserLoggedOut;

            // Saved right after the token refresh, so the new session is kept even when the
            // account refresh below fails.
            preferencesDataStorage.SaveUserPreferences();
            bool userAccountRefreshSucceeded = await RefreshUserAccountAsync();
            if ( !userAccountRefreshSucceeded )
                return RefreshStoredAuthAndAccountResult.RefreshUserAccountFailed;

            // The license flag comes from the account fetched just above.
            if ( !IsUserAllowedToRunDesktop )
                return RefreshStoredAuthAndAccountResult.UserAccountExpired;

            // Saved a second time so the new account data is stored too.
            preferencesDataStorage.SaveUserPreferences();
            return RefreshStoredAuthAndAccountResult.Completed;
        }

        public virtual async Task<bool> RefreshUserAccountAsync()
        {
            // The license getter is passed as a method group for the service to call. A null
            // result means failure and leaves the stored account untouched.
            UserAccountWithJson accountWithJson = await userService.GetAccountForCurrentUserAsync( preferencesDataStorage.SessionData, preferencesDataStorage.GetEffectiveLicenseInformation );
            if ( accountWithJson == null )
                return false;

            preferencesDataStorage.UserAccount = accountWithJson;
            preferencesDataStorage.UserAccountJson = accountWithJson.UserAccountJson;
            // Passing false marks this as a check made outside start-up. The call also publishes
            // the account on LicenseStateUpdated.
            UpdateUserAccountLicenseState( false );

            return true;
        }

        public virtual async Task<bool> RefreshUserNameAsync()
        {
            string newUserName = await userService.RefreshUserNameAsync( preferencesDataStorage.SessionData );
            // Fails when the service returns null or when no account is stored to update.
            if ( newUserName == null || preferencesDataStorage.UserAccount == null )
                return false;

            // Changes the stored account object in place. No save is made here.
            preferencesDataStorage.UserAccount.UserName = newUserName;
            return true;
        }

        public virtual async Task<SessionLoggedInStatus> RefreshAuthTokenAsync( bool isLoggingEnabled = false )
        {
            // No network call is made when the token or account is missing. This short-cut is what
            // gives LoggedOut to callers after the preferences have been cleared.
            if ( !IsExistingToken() || !IsExistingUserAccount() )
                return SessionLoggedInStatus.LoggedOut;

            if ( isLoggingEnabled )
                loginLoggingHelper.LogLoginProcess( AuthTypeLogFieldValues.LorvinoAuthentication, StatusLogFieldValues.Started, isLoggingEnabled );
            SessionData newSessionData = await userService.RefreshAuthTokenAsync( preferencesDataStorage.SessionData );

            // Only a valid logged-in session replaces the stored one. A rejected refresh keeps the
            // old session data.
            if ( newSessionData.IsValidLoggedInSession() )
            {
                if ( isLoggingEnabled )
                    loginLoggingHelper.LogLoginProcess( AuthTypeLogFieldValues.LorvinoAuthentication, StatusLogFieldValues.Successful, isLoggingEnabled );
                preferencesDataStorage.SessionData = newSessionData;
            }
            else
            {
                if ( isLoggingEnabled )
                    loginLoggingHelper.LogLoginProcess( AuthTypeLogFieldValues.LorvinoAuthentication, StatusLogFieldValues.Error_Remote, isLoggingEnabled, ErrorLogFieldValues.RefreshSessionDataFailed );
            }

            // The result comes from the returned session, not the stored one, so it can be
            // LoggedIn, LoggedOut or Unknown.
            return newSessionData.IsLoggedIn();
        }

        /// <summary>
        /// Requires a stored account, because its license information is read without a null check.
        /// Callers make sure of this with IsExistingUserAccount or by storing an account just
        /// before.
        /// </summary>
        public virtual void UpdateUserAccountLicenseState( bool atStartup )
        {
            UserAccount userAccount = preferencesDataStorage.UserAccount;

            var licenseDataDescriptor = GetLicenseData( userAccount.EffectiveLicenseInformation );

            IsStartupAuthentication = atStartup;
            // Both properties are set before the account is published, so subscribers reading them
            // see the new values.
            IsUserAllowedToRunDesktop = licenseDataDescriptor.IsAllowed;

            licenseStatusUpdatedSubject.OnNext( userAccount );
        }


        private bool IsExistingToken()
        {
            SessionData sessionData = preferencesDataStorage.SessionData;
            // A token counts only when the session exists and both AuthSessionId and LorvinoAuth
            // are non-empty.
            return sessionData != null && !string.IsNullOrEmpty( sessionData.AuthSessionId ) && !string.IsNullOrEmpty( sessionData.LorvinoAuth );
        }

        private bool IsExistingUserAccount()
        {
            UserAccount userAccount = preferencesDataStorage.UserAccount;
            return userAccount != null;
        }

        public virtual void Dispose()
        {
            // Completing the stream ends every subscriber's sequence. After that, the timer and
            // the reconnect subscription are disposed.
            authenticationResultStream.OnCompleted();
            timer?.Dispose();
            subscriptions.DisposeAll();
            subscriptions.Clear();
        }

        /// <summary>
        /// A null license gives false, false and DateTime.MinValue. Otherwise the first flag is
        /// IsEnabled alone, and the second also requires the license not to be expired. An enabled
        /// but expired license gives true, false.
        /// </summary>
        public virtual LicenseDataDescriptor GetLicenseData( LicenseInformation licenseInfo )
        {
            bool isValid = false;
            bool isEnabled = false;
            var validUntilTime = DateTime.MinValue;
            if ( licenseInfo != null )
            {
                isValid = licenseInfo.IsEnabled;
                isEnabled = licenseInfo.IsEnabled && !licenseInfo.IsExpired;
                validUntilTime = licenseInfo.ValidUntil.GetDateTimeWithDateSupport();
            }

            return new LicenseDataDescriptor( isValid, isEnabled, validUntilTime );
        }
    }
}
