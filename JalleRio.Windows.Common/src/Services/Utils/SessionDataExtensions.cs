/*
 * Derives login state from the two auth cookie values held in SessionData, and builds a
 * SessionData from the cookies of a server response. IsLoggedIn looks only at the LorvinoAuth
 * value, while GetSessionStatus also needs AuthSessionId and checks the expiry dates.
 */
using System;
using System.Net.Http;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Utils
{
    public static class SessionDataExtensions
    {
        /// <summary>
        /// An auth cookie holding exactly this value marks a logged-out session.
        /// </summary>
        public const string LoggedOutAuthCookie = "-";

        public static SessionLoggedInStatus IsLoggedIn(this SessionData sessionData)
        {
            // A null session and a blank value both give Unknown, before the logged-out marker is
            // checked.
            if (string.IsNullOrWhiteSpace(sessionData?.LorvinoAuth))
                return SessionLoggedInStatus.Unknown;

            if (string.Equals(sessionData.LorvinoAuth, LoggedOutAuthCookie))
                return SessionLoggedInStatus.LoggedOut;

            return SessionLoggedInStatus.LoggedIn;
        }

        public static bool IsValidLoggedInSession(this SessionData session)
        {
            return GetSessionStatus(session) == StoredAuthenticationStatus.LoggedIn;
        }

        public static StoredAuthenticationStatus GetSessionStatus(this SessionData session)
        {
            // NotFound unless both values are non-empty and LorvinoAuth is neither blank nor the
            // logged-out marker.
            var hasValidCookies = string.IsNullOrEmpty(session?.LorvinoAuth) == false &&
                                  string.IsNullOrEmpty(session?.AuthSessionId) == false &&
                                  session.IsLoggedIn() == SessionLoggedInStatus.LoggedIn;

            if (hasValidCookies == false)
                return StoredAuthenticationStatus.NotFound;

            var now = DateTime.UtcNow;

            // Expired only when neither expiry is after now, so one live cookie is enough:
            // AuthSessionId expired an hour ago with LorvinoAuth valid until tomorrow still gives
            // LoggedIn.
            var areBothExpired = !(session.AuthSessionIdExpirationUtcDate > now) && !(session.LorvinoAuthExpirationUtcDate > now);

            if (areBothExpired)
                return StoredAuthenticationStatus.Expired;

            return StoredAuthenticationStatus.LoggedIn;
        }

        public static SessionData GetSessionData(this HttpResponseMessage responseMessage)
        {
            var lorvinoAuth = responseMessage.GetCookieByName(PreferencesStorageKeys.LorvinoAuth.Description());
            var authSessionId = responseMessage.GetCookieByName(PreferencesStorageKeys.AuthSessionId.Description());
            // A cookie missing from the response leaves its value null and its expiry, domain and
            // flags unset.
            var sessionData = new SessionData(authSessionId?.Value, lorvinoAuth?.Value);

            if (authSessionId != null)
            {
                // Stored in UTC so that GetSessionStatus can compare it with DateTime.UtcNow.
                sessionData.AuthSessionIdExpirationUtcDate = authSessionId.Expires.ToUniversalTime();
                sessionData.AuthSessionIdDomain = authSessionId.Domain;
                sessionData.AuthSessionIdHttpOnly = authSessionId.HttpOnly;
                sessionData.AuthSessionIdSecure = authSessionId.Secure;
            }

            if (lorvinoAuth != null)
            {
                sessionData.LorvinoAuthExpirationUtcDate = lorvinoAuth.Expires.ToUniversalTime();
                sessionData.LorvinoAuthDomain = lorvinoAuth.Domain;
                sessionData.LorvinoAuthHttpOnly = lorvinoAuth.HttpOnly;
                sessionData.LorvinoAuthSecure = lorvinoAuth.Secure;
            }

            return sessionData;
        }
    }
}
