/*
 * Looks up a named cookie in an HTTP response's Set-Cookie headers. GetCookieByName rejects a null
 * response or an empty name and gathers the Set-Cookie header values. It then parses each
 * non-empty value in turn against the request URI and returns the first cookie whose name matches
 * without regard to case. A header that fails to parse is skipped instead of raising, so callers
 * get null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace JalleRio.Windows.Common.Services.Models
{
    public static class HttpResponseMessageExtensions
    {
        public static Cookie GetCookieByName(this HttpResponseMessage responseMessage, string cookieName)
        {
            if (string.IsNullOrEmpty(cookieName) || responseMessage == null)
            {
                return null;
            }
            IEnumerable<string> availableSetCookieHeaders = GetAvailableSetCookieHeaders(responseMessage);
            if (availableSetCookieHeaders == null)
            {
                return null;
            }
            return FirstOrDefaultCookieByName(responseMessage, cookieName, availableSetCookieHeaders);
        }

        private static Cookie FirstOrDefaultCookieByName(HttpResponseMessage responseMessage, string cookieName, IEnumerable<string> availableSetCookieHeaders)
        {
            // Cookies are parsed relative to the original request URI, so the response must still
            // carry its RequestMessage.
            Uri requestUri = responseMessage.RequestMessage.RequestUri;
            return availableSetCookieHeaders
                .Where(p => !string.IsNullOrEmpty(p))
                .Select(setCookieHeader => FirstOrDefaultCookieByName(cookieName, requestUri, setCookieHeader))
                .FirstOrDefault(cookie => cookie != null);
        }

        private static IEnumerable<string> GetAvailableSetCookieHeaders(HttpResponseMessage responseMessage)
        {
            IEnumerable<string> result;
            // TryGetValues returns false when the header is absent, which yields null and makes
            // GetCookieByName return null.
            if (responseMessage.Headers.TryGetValues("Set-Cookie", out result))
            {
                return result;
            }
            return null;
        }

        private static Cookie FirstOrDefaultCookieByName(string cookieName, Uri requestUri, string setCookieHeader)
        {
            try
            {
                // A fresh container for each header keeps cookies from different headers apart, so
                // only this header's cookies are searched.
                CookieContainer cookieContainerFor = new CookieContainer();
                cookieContainerFor.SetCookies(requestUri,  setCookieHeader);
                return cookieContainerFor.GetCookies(requestUri).Cast<Cookie>().FirstOrDefault(p => string.Equals(p.Name, cookieName, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                // A malformed header or URI makes SetCookies throw; returning null lets the search
                // move on to the next header.
                return null;
            }
            
        }
    }
}
