using System;
using System.Diagnostics;
using System.Net;

namespace JalleRio.Windows.Common.Services.Models
{
    public static class CookieExtensions
    {
        [DebuggerStepThrough]
        public static bool IsInvalid(this Cookie cookie)
        {
            return cookie == null || 
                   string.IsNullOrEmpty(cookie.Value) ||
                   cookie.Expired;
        }
        
        [DebuggerStepThrough]
        public static Cookie CreateCookie(string key, string value, DateTime? expiration, string domain, bool? httpOnly, bool? secure)
        {
            var cookie = new Cookie(key, value);

            if (expiration.HasValue)
            {
                cookie.Expires = expiration.Value;
            }

            if (!string.IsNullOrEmpty(domain))
            {
                cookie.Domain = domain;
            }

            if (httpOnly.HasValue)
            {
                cookie.HttpOnly = httpOnly.Value;
            }

            if (secure.HasValue)
            {
                cookie.Secure = secure.Value;
            }

            return cookie;
        }

        /// <summary>
        /// The same name, value and expiry without the domain, so that a container can hold it
        /// under another host (a Cookie header is made of names and values only).
        /// </summary>
        [DebuggerStepThrough]
        public static Cookie WithoutDomain(this Cookie cookie)
        {
            return new Cookie(cookie.Name, cookie.Value) { Expires = cookie.Expires };
        }
    }
}
