/*
 * Calls a remote account and authentication API over HTTP to fetch the current user's account and
 * license data, log in by password, token or Facebook access token, and refresh an auth token.
 * Each request method builds its call through fluent extensions on the injected HTTP client and
 * hands the response to one of the public validator methods, which turn it into an account,
 * session, user name or null. Login and refresh outcomes go to structured logging through
 * LogUserAuthentication. The class holds only its three injected dependencies and keeps no mutable
 * state between calls.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using System;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Services
{
    public class UserService : IUserService
    {
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;
        private readonly IStructuredLogging structuredLogging;

        public UserService(IHttpClient httpClient, ISerializationHelper serializationHelper, IStructuredLogging structuredLogging)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
            this.structuredLogging = structuredLogging;
        }

        /// <summary>
        /// Posts with the caller's session cookies and a null result on error, keeps the raw
        /// response body, discards accounts without a valid id or email, stretches date-only expiry
        /// values to the end of the day, and only then asks the caller's getter for the effective
        /// license. The getter therefore sees the adjusted dates.
        /// </summary>
        public async Task<UserAccountWithJson> GetAccountForCurrentUserAsync(SessionData session, Func<UserAccount, LicenseInformation> effectiveLicenseInformationGetter)
        {
            var userAccountResult = await httpClient
                .PostAsync<UserAccountWithJson>("https://app.example/api/desktop/license/json/")
                .WithNonDefaultSessionDataCookies(session)
                .InCaseOfErrorReturn(null)
                .AsServiceRequestResult();

            var userAccount = userAccountResult.Content;

            // The raw JSON is attached before validation, so it is only kept if the account also
            // passes ValidateUserAccount.
            if (userAccount != null)
            {
                userAccount.UserAccountJson = userAccountResult.ContentAsString;
            }

            // From here on the account may be null; AddADayToValidUntil passes null straight
            // through.
            userAccount = ValidateUserAccount(userAccount);

            userAccount = AddADayToValidUntil(userAccount);

            if (userAccount != null)
            {
                userAccount.EffectiveLicenseInformation = effectiveLicenseInformationGetter(userAccount);
            }

            return userAccount;
        }

        /// <summary>
        /// Changes the license object in place. A value already holding a time is left alone; a
        /// date-only value becomes 24 hours minus 1 ms after its parsed midnight, e.g. a plain date
        /// turns into that date at 23:59:59.999000 on an ordinary day. The arithmetic is done in
        /// UTC and the result is formatted back in Budapest time.
        /// </summary>
        public virtual void AddAlmostADayToValidUntilTimeIfDateOnly(LicenseInformation licenseInformation)
        {
            if (licenseInformation == null)
            {
                return;
            }

            if (licenseInformation.ValidUntil.CanParseAs("yyyy-MM-dd HH:mm:ss.ffffff"))
            {
                // time is also in the date
                return;
            }

            var validUntil = licenseInformation.ValidUntilDateTime();
            // The fallback date means ValidUntil could not be parsed, and then the value is left
            // unchanged.
            if (validUntil != DateTimeExtensions.DefaultFallbackDate)
            {
                // In Budapest timezone
                licenseInformation.ValidUntil = validUntil
                    .FromBudapestTimeZoneToUtc()
                    .AddDays(1)
                    .AddMilliseconds(-1)
                    .ToBudapestTimeZoneFromUtc()
                    .ToString("yyyy-MM-dd HH:mm:ss.ffffff", System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Mutates the Pitch and Core licenses of the given instance and returns that same
        /// instance, so callers keep their derived account type.
        /// </summary>
        public virtual TAccount AddADayToValidUntil<TAccount>(TAccount userAccount) where TAccount : UserAccount
        {
            if (userAccount == null)
            {
                return userAccount;
            }

            AddAlmostADayToValidUntilTimeIfDateOnly(userAccount.Pitch);
            AddAlmostADayToValidUntilTimeIfDateOnly(userAccount.Core);

            return userAccount;
        }

        /// <summary>
        /// Uses the same endpoint as GetAccountForCurrentUserAsync but sends force_refresh=1. The
        /// converter reduces the account to its user name, which is null for an invalid account or
        /// a failed request.
        /// </summary>
        public async Task<string> RefreshUserNameAsync(SessionData session)
        {
            return await httpClient
                .PostAsync<UserAccount>("https://app.example/api/desktop/license/json/")
                .WithQuery("force_refresh", "1")
                .WithNonDefaultSessionDataCookies(session)
                .WithConverter(ValidateUserAccountAndGetUserName)
                .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// Returns the same instance when it has a valid user id and a non-empty email; otherwise
        /// returns null rather than throwing.
        /// </summary>
        public TAccount ValidateUserAccount<TAccount>(TAccount account)
            where TAccount : UserAccount
        {
            if (account == null || !account.UserId.IsValid() || String.IsNullOrEmpty(account.Email))
            {
                return null;
            }

            return account;
        }

        public string ValidateUserAccountAndGetUserName(UserAccount account)
        {
            var validatedAccount = ValidateUserAccount(account);

            return validatedAccount?.UserName;
        }

        public async Task<SessionData> LoginWithUserNameAndPasswordAsync(string username, string password)
        {
            // The started login is logged before the request; the outcome is logged again from the
            // result validator with the HTTP status.
            LogUserAuthentication(StatusLogFieldValues.Started, AuthenticationPhaseLogFieldValues.Login);

            // Sends no session cookies, so an existing session is not mixed into a fresh login.
            // The response is turned into a session by ValidateLoginResultAndGetSessionDataAsync,
            // which also logs the outcome.
            var session = await httpClient
                .PostAsync<HttpResponseMessage>("https://app.example/api/v2/auth/login/")
                .WithFormData("username", username)
                .WithFormData("password", password)
                .WithFormData("main_version", "0")
                .WithoutSessionDataCookies()
                .AcceptMimeType("application/json")
                .WithConverterTask(ValidateLoginResultAndGetSessionDataAsync);

            return session;
        }

        /// <summary>
        /// True only when the JSON body has a "status" field equal to OK in any letter case. A
        /// missing field yields null, and null == true is false.
        /// </summary>
        private bool IsAuthResponseOK(string responseContent)
        {
            return this.serializationHelper.GetValueFromJson<string>(responseContent, "status")
                                               ?.Equals("OK", StringComparison.OrdinalIgnoreCase) == true;
        }

        /// <summary>
        /// Shared by password and token login, so token logins are also logged under the Login
        /// phase with the password-failure error code. Success is decided by the body's status
        /// field alone, not by the HTTP status code.
        /// </summary>
        public async Task<SessionData> ValidateLoginResultAndGetSessionDataAsync(HttpResponseMessage response)
        {
            var content = await response.Content.ReadAsStringAsync();

            var isSuccess = this.IsAuthResponseOK(content);
            // Any non-OK body is logged as a failed password login together with the HTTP status,
            // whatever that status was.
            this.LogLoginWithUserNameAndPasswordAsync(isSuccess, ErrorLogFieldValues.UserNamePasswordAuthenticationFailed, response.StatusCode);

            if (!isSuccess)
            {
                return null;
            }

            var session = response.GetSessionData();

            return session;
        }

        /// <summary>
        /// A blank token returns null without sending any request. The version field is sent only
        /// when it is not blank.
        /// </summary>
        public async Task<LorvinoFacebookLoginResult> LoginWithFacebookAsync(string facebookAccessToken, string version)
        {
            if (String.IsNullOrWhiteSpace(facebookAccessToken))
            {
                return null;
            }

            return await httpClient
                .PostAsync<LorvinoFacebookLoginResult>("https://app.example/api/desktop/login_facebook/json/")
                .WithFormData("access_token", facebookAccessToken)
                .WithConditionalFormData(!string.IsNullOrWhiteSpace(version),"version", version)
                .WithoutSessionDataCookies()
                .WithConverter(ValidateFacebookLoginResult)
                .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// A blank token returns null without a request. Otherwise the token is placed into the URL
        /// path through the {0} placeholder.
        /// </summary>
        public async Task<SessionData> LoginWithTokenAsync(string token)
        {
            if (String.IsNullOrWhiteSpace(token))
            {
                return null;
            }

            return 
                await httpClient
                .GetAsync<HttpResponseMessage>("https://app.example/api/v2/auth/login/{0}", token)
                .WithoutSessionDataCookies()
                .AcceptMimeType("application/json")
                .WithConverterTask(ValidateLoginResultAndGetSessionDataAsync);
        }

        /// <summary>
        /// A result explicitly marked unsuccessful is returned unchanged so the caller can see the
        /// failure. Otherwise the session read from the response must be a valid logged-in session,
        /// or the whole result becomes null.
        /// </summary>
        public LorvinoFacebookLoginResult ValidateFacebookLoginResult(HttpResponseMessage response, LorvinoFacebookLoginResult result)
        {
            if (result?.Success == false)
            {
                return result;
            }

            var session = response.GetSessionData();

            if (!session.IsValidLoggedInSession())
            {
                return null;
            }

            result.ValidLoggedInSessionData = session;

            return result;
        }

        /// <summary>
        /// Logs the start before checking input. The session must carry an auth token and an
        /// expiration date that is neither null nor DateTime.MinValue; otherwise a failure without
        /// an HTTP status is logged and null is returned without a request.
        /// </summary>
        public async Task<SessionData> RefreshAuthTokenAsync(SessionData session)
        {
            LogUserAuthentication(StatusLogFieldValues.Started, AuthenticationPhaseLogFieldValues.AuthTokenRefresh);
            if (session == null || String.IsNullOrWhiteSpace(session.LorvinoAuth) ||
              session.LorvinoAuthExpirationUtcDate == null || session.LorvinoAuthExpirationUtcDate == DateTime.MinValue)
            {
                this.LogUserAuthentication(StatusLogFieldValues.Failed, AuthenticationPhaseLogFieldValues.AuthTokenRefresh, ErrorLogFieldValues.AuthenticationTokenRefreshFailed);
                return null;
            }

            // Exceptions from the call are routed to LogRefreshAuthTokenFailureAndReturnNull, so a
            // failed refresh yields null.
            var newSession = await httpClient
                .GetAsync<HttpResponseMessage>("https://app.example/api/v2/auth/optional/")
                .WithNonDefaultSessionDataCookies(session)
                .WithConverterTask(ValidateRefreshAuthTokenResultAndGetSessionDataAsync)
                .WithErrorHandling(LogRefreshAuthTokenFailureAndReturnNull);

            return newSession;
        }

        /// <summary>
        /// Disposes the response once done. An OK body returns the session even when it is not
        /// logged in, but that case is logged as a failure; a non-OK body logs a failure and
        /// returns null.
        /// </summary>
        public async Task<SessionData> ValidateRefreshAuthTokenResultAndGetSessionDataAsync(HttpResponseMessage response)
        {
            using (response)
            {
                var isAuthResponseGood = IsAuthResponseOK(await response.Content.ReadAsStringAsync());
                if (isAuthResponseGood)
                {
                    SessionData sessionData = response.GetSessionData();

                    if (sessionData.IsLoggedIn() == SessionLoggedInStatus.LoggedIn)
                    {
                        LogUserRefreshAuthTokenSucceedeed(response.StatusCode);
                    }
                    else
                    {
                        this.LogRefreshAuthTokenFailed(response.StatusCode);
                    }

                    return sessionData;
                }

                this.LogRefreshAuthTokenFailed(response.StatusCode);
                return null;
            }
        }

        /// <summary>
        /// Only status-code exceptions are logged, with their code; any other exception returns
        /// null without a log entry.
        /// </summary>
        public SessionData LogRefreshAuthTokenFailureAndReturnNull(Exception exception)
        {
            var statusCodeException = exception as EnsureSuccessStatusCodeException;
            if (statusCodeException != null)
            {
                LogRefreshAuthTokenFailed(statusCodeException.StatusCode);
            }

            return null;
        }

        /// <summary>
        /// On success the error field is cleared to None; the HTTP status code is attached in both
        /// cases.
        /// </summary>
        private void LogLoginWithUserNameAndPasswordAsync(bool isSuccess, ErrorLogFieldValues possibleError, HttpStatusCode httpStatusCode)
        {
            var status = isSuccess ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed;
            var error = isSuccess ? ErrorLogFieldValues.None : possibleError;

            this.LogUserAuthentication(status, AuthenticationPhaseLogFieldValues.Login, error, (int)httpStatusCode);
        }

        private void LogUserRefreshAuthTokenSucceedeed(HttpStatusCode statusCode)
        {
            this.LogUserAuthentication(StatusLogFieldValues.Successful, AuthenticationPhaseLogFieldValues.AuthTokenRefresh, ErrorLogFieldValues.None, (int)statusCode);
        }

        private void LogRefreshAuthTokenFailed(HttpStatusCode statusCode)
        {
            this.LogUserAuthentication(StatusLogFieldValues.Failed, AuthenticationPhaseLogFieldValues.AuthTokenRefresh, ErrorLogFieldValues.AuthenticationTokenRefreshFailed, (int)statusCode);
        }

        /// <summary>
        /// Every authentication log entry is a machine-triggered login action on the application;
        /// the HTTP status field is added only when a code is given.
        /// </summary>
        public virtual void LogUserAuthentication(
            StatusLogFieldValues statusValue,
            AuthenticationPhaseLogFieldValues authenticationPhaseValue,
            ErrorLogFieldValues errorValue = ErrorLogFieldValues.None,
            int? httpStatusCode = null)
        {
            // Fixed action, object and trigger fields are set first; the phase goes into
            // auth_phase and the status decides the final log level through LogWithStatus.
            this.structuredLogging.Create(
                    ActionLogFieldValues.Login,
                    ObjectLogFieldValues.Application,
                    TriggerLogFieldValues.Machine)
                .WithField("auth_phase", authenticationPhaseValue)
                .WithErrorCodeIfAny(statusValue, errorValue)
                .WithConditionalIntField("httpstatuscode", httpStatusCode)
                .LogWithStatus(statusValue);
        }
    }
}
