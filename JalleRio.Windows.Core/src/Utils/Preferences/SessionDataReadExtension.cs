/*
 * Rebuilds a saved sign-in session from secure preferences storage. ReadSessionData creates the
 * SessionData from the stored user name and user id. It then fills in two parallel sets of cookie
 * attributes, one for the auth session id and one for the Lorvino auth, through the two public
 * read methods. Those methods can also be called alone on an existing object. An expiry date or
 * flag is set only when a usable value is stored; otherwise the property keeps its prior value.
 * The domain is always assigned, even when storage returns nothing.
 */
using System;
using System.Globalization;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Core.Utils.Preferences
{
    public static class SessionDataReadExtension
    {
        public static SessionData ReadSessionData(this IPreferencesStorage preferencesStorage, string preferencesDateTimeFormat)
        {
            var sessionDataFromDisk = new SessionData(
                preferencesStorage.GetSecureValue(PreferencesStorageKeys.UserName.Description()),
                preferencesStorage.GetSecureValue(PreferencesStorageKeys.UserId.Description()));

            // The two reads write separate properties, so their order does not change the result.
            // Either one can throw on a malformed date before this method returns.
            ReadAuthSessionIdCookieValues(preferencesStorage, sessionDataFromDisk, preferencesDateTimeFormat);
            ReadLorvinoAuthCookieValues(preferencesStorage, sessionDataFromDisk, preferencesDateTimeFormat);

            return sessionDataFromDisk;
        }

        public static void ReadLorvinoAuthCookieValues(this IPreferencesStorage preferencesStorage, SessionData sessionDataFromDisk, string preferencesDateTimeFormat)
        {
            var exp = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthExpirationUtcDate.Description());
            if (!string.IsNullOrEmpty(exp))
            {
                // ParseExact throws a FormatException when the stored text does not match
                // preferencesDateTimeFormat, so one malformed date ends the whole read.
                // RoundtripKind keeps the DateTimeKind that the text and format encode.
                sessionDataFromDisk.LorvinoAuthExpirationUtcDate = DateTime.ParseExact(exp, preferencesDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            sessionDataFromDisk.LorvinoAuthDomain = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthDomain.Description());

            var httpOnly = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthHttpOnly.Description());
            bool boolValue;
            // Boolean.TryParse accepts "true" or "false" in any letter case. Example: "TRUE" sets
            // true, while "1" or "yes" fails and leaves the property unchanged.
            if (!string.IsNullOrEmpty(httpOnly) && Boolean.TryParse(httpOnly, out boolValue))
            {
                sessionDataFromDisk.LorvinoAuthHttpOnly = boolValue;
            }

            var secure = preferencesStorage.GetSecureValue(PreferencesStorageKeys.LorvinoAuthSecure.Description());
            // boolValue is reused from the httpOnly parse. It is only read after this TryParse
            // succeeds, so an earlier result can't be assigned here.
            if (!string.IsNullOrEmpty(secure) && Boolean.TryParse(secure, out boolValue))
            {
                sessionDataFromDisk.LorvinoAuthSecure = boolValue;
            }

        }

        /// <summary>
        /// This mirrors ReadLorvinoAuthCookieValues but uses the SessionId keys. If either
        /// method's parsing rules change, the other should change to match.
        /// </summary>
        public static void ReadAuthSessionIdCookieValues(this IPreferencesStorage preferencesStorage, SessionData sessionDataFromDisk, string preferencesDateTimeFormat)
        {
            // The steps run in the same order as the Lorvino read: expiry, domain, httpOnly, then
            // secure.
            var exp = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdExpirationUtcDate.Description());
            if (!string.IsNullOrEmpty(exp))
            {
                sessionDataFromDisk.AuthSessionIdExpirationUtcDate = DateTime.ParseExact(exp, preferencesDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            sessionDataFromDisk.AuthSessionIdDomain = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdDomain.Description());

            var httpOnly = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdHttpOnly.Description());
            bool boolValue;
            if (!string.IsNullOrEmpty(httpOnly) && Boolean.TryParse(httpOnly, out boolValue))
            {
                sessionDataFromDisk.AuthSessionIdHttpOnly = boolValue;
            }

            var secure = preferencesStorage.GetSecureValue(PreferencesStorageKeys.AuthSessionIdSecure.Description());
            if (!string.IsNullOrEmpty(secure) && Boolean.TryParse(secure, out boolValue))
            {
                sessionDataFromDisk.AuthSessionIdSecure = boolValue;
            }
        }
    }
}
