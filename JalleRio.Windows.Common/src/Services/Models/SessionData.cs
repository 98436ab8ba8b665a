/*
 * Holds the two authentication values of a logged-in session, fixed at construction, with optional
 * expiry, domain, HttpOnly and Secure details for each cookie.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models
{
    public class SessionData
    {
        public string AuthSessionId { get; private set; }

        /// <summary>
        /// These nullable details are passed unchanged to the cookie builder in
        /// ServiceDataExtensions.
        /// </summary>
        public DateTime? AuthSessionIdExpirationUtcDate { get; set; }

        public string AuthSessionIdDomain { get; set; }

        public bool? AuthSessionIdHttpOnly { get; set; }

        public bool? AuthSessionIdSecure { get; set; }

        public string LorvinoAuth { get; private set; }

        public DateTime? LorvinoAuthExpirationUtcDate { get; set; }

        public string LorvinoAuthDomain { get; set; }

        public bool? LorvinoAuthHttpOnly { get; set; }

        public bool? LorvinoAuthSecure { get; set; }

        public SessionData(string authSessionId, string lorvinoAuth)
        {
            AuthSessionId = authSessionId;
            LorvinoAuth = lorvinoAuth;
        }

        /// <summary>
        /// Output contains both raw auth values, e.g. "abc - xyz".
        /// </summary>
        public override string ToString()
        {
            return $"{AuthSessionId} - {LorvinoAuth}";
        }
    }
}
