/*
 * Immutable pair of a token string and its UTC expiry time.
 */
using System;
using JetBrains.Annotations;

namespace JalleRio.Windows.Common.Models
{
    public class FacebookAccessToken
    {
        private readonly string token;
        private readonly DateTime expiresUtc;

        public FacebookAccessToken(string token, DateTime expiresUtc)
        {
            this.token = token;
            this.expiresUtc = expiresUtc;
        }

        public string Token { get { return token; } }

        public DateTime ExpiresUtc { get { return expiresUtc; } }

        /// <summary>
        /// Compares against the current UTC clock on every read, so the answer changes over time;
        /// at the exact expiry instant it is still false.
        /// </summary>
        public bool IsExpired { get { return this.ExpiresUtc < DateTime.UtcNow; } }
    }
}
