/*
 * Backs the login screen: it holds the typed user name and password, enables login only when both
 * are non-empty, and shows a progress indicator and alert messages. Login checks connectivity
 * first and, if online, hands the credentials to the authenticator without reading the outcome
 * itself. Results arrive through AuthenticationResultCachedStream, which Initialize subscribes to
 * HandleLogin. Initialize must therefore run before results can update the screen. HandleLogin
 * maps each result to focus, alert and logging changes, then hides the progress indicator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class LoginViewModel : ConductorItemBase, ILoginViewModel
    {
        private readonly ILoginLoggingHelper loginLoggingHelper;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IUriNavigator uriNavigator;
        private readonly IUserAuthenticator userAuthenticator;
        private readonly IProductCapabilities productCapabilities;
        private readonly I18n i18n;

        private string userName;
        private bool isUserNameFocused;
        private string password;
        private bool isPasswordFocused;
        private bool isProgressVisible;
        private I18nString alertMessage;

        /// <summary>
        /// Null until Initialize runs, and Dispose disposes only what Initialize put here.
        /// </summary>
        private List<IDisposable> subscriptions;

        public LoginViewModel(ILoginLoggingHelper loginLoggingHelper,
            IConnectionHealthChecker connectionHealthChecker, IUriNavigator uriNavigator,
            IUserAuthenticator userAuthenticator, IProductCapabilities productCapabilities, I18n i18n)
        {
            this.loginLoggingHelper = loginLoggingHelper;
            this.connectionHealthChecker = connectionHealthChecker;
            this.uriNavigator = uriNavigator;
            this.userAuthenticator = userAuthenticator;
            this.productCapabilities = productCapabilities;
            this.i18n = i18n;
            // Set through the property so the view is told that the user name field starts
            // focused.
            this.IsUserNameFocused = true;
        }

        public void Initialize()
        {
            // HandleLogin receives every authentication result on this stream, including
            // stored-session logins and logouts not started from this screen.
            this.subscriptions = new List<IDisposable>
            {
                this.userAuthenticator.AuthenticationResultCachedStream.Subscribe(HandleLogin)
            };
        }

        public string UserName
        {
            get { return this.userName; }
            set
            {
                // The equality check runs on the untrimmed input. The stored value is trimmed, and
                // null becomes an empty string: for example, "  user1 " is stored as "user1".
                if (value == this.userName)
                {
                    return;
                }

                this.userName = (value == null) ? string.Empty : value.Trim();
                NotifyOfPropertyChange(() => this.UserName);
                NotifyOfPropertyChange(() => this.IsLoginEnabled);
            }
        }

        public bool IsUserNameFocused
        {
            get { return this.isUserNameFocused; }
            set
            {
                if (value == this.isUserNameFocused)
                {
                    return;
                }

                this.isUserNameFocused = value;
                NotifyOfPropertyChange(() => this.IsUserNameFocused);
            }
        }

        public string Password
        {
            get { return this.password; }
            set
            {
                if (value == this.password)
                {
                    return;
                }

                // Null becomes an empty string, so after any assignment the password is never
                // null. Unlike the user name it is not trimmed, so spaces count as characters.
                this.password = (value == null) ? string.Empty : value;
                NotifyOfPropertyChange(() => this.Password);
                NotifyOfPropertyChange(() => this.IsLoginEnabled);
            }
        }

        public bool IsPasswordFocused
        {
            get { return this.isPasswordFocused; }
            set
            {
                if (value == this.isPasswordFocused)
                {
                    return;
                }

                this.isPasswordFocused = value;
                NotifyOfPropertyChange(() => this.IsPasswordFocused);
            }
        }

        public bool IsLoginEnabled
        {
            // Both fields start null, so login stays disabled until both have been given non-empty
            // text. A password of only spaces enables it, but a user name of only spaces does not,
            // because trimming leaves it empty.
            get { return !string.IsNullOrEmpty(this.UserName) && !string.IsNullOrEmpty(this.Password); }
        }

        public bool IsProgressVisible
        {
            get { return this.isProgressVisible; }
            set
            {
                if (value == this.isProgressVisible)
                {
                    return;
                }

                this.isProgressVisible = value;
                NotifyOfPropertyChange(() => this.IsProgressVisible);
            }
        }

        public I18nString AlertMessage
        {
            get { return this.alertMessage; }
            set
            {
                if (value == this.alertMessage)
                {
                    return;
                }

                this.alertMessage = value;
                NotifyOfPropertyChange(() => this.AlertMessage);
                NotifyOfPropertyChange(() => this.IsAlertMessageVisible);
            }
        }

        public bool IsAlertMessageVisible
        {
            // Shown only when a message is set and its Value is non-empty; ClearAlertMessage
            // assigns null, which hides it.
            get { return !string.IsNullOrEmpty(this.AlertMessage?.Value); }
        }

        /// <summary>
        /// The alert is cleared and progress shown before the connectivity check. When offline, the
        /// offline message is shown and progress is hidden again. When online, only HandleLogin
        /// hides progress and sets alerts, once a result arrives on the stream.
        /// </summary>
        public async Task Login()
        {
            this.loginLoggingHelper.LogLoginButtonPress();

            SetUIForLoginStarted();
            this.loginLoggingHelper.LogLoginProcess(AuthTypeLogFieldValues.None, StatusLogFieldValues.Started, false);

            if (!this.connectionHealthChecker.IsOnline)
            {
                this.loginLoggingHelper.LogLoginProcess(AuthTypeLogFieldValues.None, StatusLogFieldValues.ServerError, false);
                SetUIForOfflineLoginFailed();
                return;
            }

            // Sends the trimmed UserName and the untrimmed Password.
            await this.userAuthenticator.LoginWithLorvinoCredentialsAsync(this.UserName, this.Password);
        }

        public void NavigateToForgotYourPasswordPage()
        {
            this.loginLoggingHelper.LogForgotYourPasswordPress();
            this.uriNavigator.TryNavigateToForgotYourPasswordPage();
        }

        public void NavigateToPricingPage()
        {
            this.uriNavigator.TryNavigateToPricingPage();
        }

        public virtual void HandleLogin(AuthenticationResult result)
        {
            // Events that are not listed still reach the final line that hides progress.
            switch (result.AuthenticationEvent)
            {
                case AuthenticationEvent.AuthenticationFailed:
                    HandleAuthenticationFailed(result.AuthType, result.UserFriendlyErrorMessage);

                    this.loginLoggingHelper.ReportLogLoginProcessFailureForMonitoring(result);

                    break;

                case AuthenticationEvent.UserAccountRefreshFailed:
                    HandleUserAccountRefreshFailed(result.AuthType);

                    this.loginLoggingHelper.ReportLogLoginProcessFailureForMonitoring(result);

                    break;

                case AuthenticationEvent.UserLoggedIn:

                    // Logins restored from stored session data leave focus and the password as
                    // they are; only an interactive login clears the password and logs success.
                    if (!result.IsLoggedInUsingStoredSessionData)
                    {
                        this.IsUserNameFocused = false;
                        HandleSuccessfulLogin(result.AuthType);
                    }

                    break;

                case AuthenticationEvent.UserLoggedOut:

                    // A logout that is not caused by session expiry shows no message.
                    if (result.IsSessionExpired)
                    {
                        SetUIForForceLoggedOut();
                    }

                    break;
            }

            // Runs for every result, whatever its event, so progress is hidden once any result
            // arrives.
            this.IsProgressVisible = false;
        }

        public virtual void Dispose()
        {
            this.subscriptions.DisposeAll();
        }

        private void HandleSuccessfulLogin(AuthTypeLogFieldValues authType)
        {
            // Assigning null goes through the setter, which stores an empty string and so disables
            // login.
            this.Password = null;

            this.loginLoggingHelper.LogLoginProcessSuccessful(authType, this.productCapabilities.IsUploadBlocked);
        }

        private void HandleUserAccountRefreshFailed(AuthTypeLogFieldValues authType)
        {
            this.loginLoggingHelper.LogLoginProcess(authType,
                                                    StatusLogFieldValues.ServerError,
                                                    false,
                                                    ErrorLogFieldValues.RefreshUserAccountRequestFailed);
            // Focus moves to the password field. The generic failure message is used because the
            // result's own message is not passed to this method.
            IsPasswordFocused = true;
            AlertMessage = i18n.LoginFailedMessage;
        }

        private void HandleAuthenticationFailed(AuthTypeLogFieldValues authType, I18nString userFriendlyErrorMessage = null)
        {
            this.loginLoggingHelper.LogLoginProcess(authType,
                                                    StatusLogFieldValues.ServerError,
                                                    false,
                                                    ErrorLogFieldValues.WrongUserOrPassword);

            SetUIForLoginFailed(userFriendlyErrorMessage);
        }

        protected void SetUIForLoginFailed(I18nString userFriendlyErrorMessage = null)
        {
            IsPasswordFocused = true;
            // Falls back to the generic failure message when no user-friendly message came with
            // the result.
            AlertMessage = userFriendlyErrorMessage ?? i18n.LoginFailedMessage;
            IsProgressVisible = false;
        }

        protected void SetUIForOfflineLoginFailed()
        {
            AlertMessage = i18n.OfflineLoginFailedMessage;
            IsProgressVisible = false;
        }

        protected void SetUIForForceLoggedOut()
        {
            // Leaves progress and focus as they are.
            AlertMessage = i18n.ForceLoggedOutMessage;
        }

        protected virtual void SetUIForLoginStarted()
        {
            ClearAlertMessage();
            IsProgressVisible = true;
        }

        public void ClearAlertMessage()
        {
            AlertMessage = null;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Focus goes back to the user name field on each activation, not only at construction.
            this.IsUserNameFocused = true;
        }
    }
}
