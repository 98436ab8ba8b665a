/*
 * Builds the two authentication cookies from saved session data, each with its value, expiry,
 * domain and HttpOnly and Secure flags.
 */
using System.Diagnostics;
using System.Net;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models
{
    public static class ServiceDataExtensions
    {
        /// <summary>
        /// The debugger steps over these methods rather than into them.
        /// </summary>
        [DebuggerStepThrough]
        public static Cookie ToAuthSessionIdCookie(this SessionData sessionData)
        {
            // The cookie name comes from the Description of the matching preferences key, not from
            // LorvinoCookieNames; a null sessionData throws on the first property read.
            return CookieExtensions.CreateCookie(EnumHelpers.Description(PreferencesStorageKeys.AuthSessionId), sessionData.AuthSessionId, sessionData.AuthSessionIdExpirationUtcDate, sessionData.AuthSessionIdDomain, sessionData.AuthSessionIdHttpOnly, sessionData.AuthSessionIdSecure);
        }

        [DebuggerStepThrough]
        public static Cookie ToLorvinoAuthCookie(this SessionData sessionData)
        {
            return CookieExtensions.CreateCookie(EnumHelpers.Description(PreferencesStorageKeys.LorvinoAuth), sessionData.LorvinoAuth, sessionData.LorvinoAuthExpirationUtcDate, sessionData.LorvinoAuthDomain, sessionData.LorvinoAuthHttpOnly, sessionData.LorvinoAuthSecure);
        }
    }
}
