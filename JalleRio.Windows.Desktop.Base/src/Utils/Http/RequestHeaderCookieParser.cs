/*
 * Splits a Cookie request header into Cookie objects holding only name and value. A header that
 * fails to parse yields an empty sequence rather than an exception.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.Http
{
    public class RequestHeaderCookieParser : IRequestHeaderCookieParser
    {
        public IEnumerable<Cookie> Parse(string cookieHeader)
        {
            if (!CookieHeaderValue.TryParse(cookieHeader, out var cookieHeaderValue))
            {
                return Enumerable.Empty<Cookie>();
            }

            // The Select is lazy, so Cookie objects are created each time the result is
            // enumerated.
            return cookieHeaderValue.Cookies.Select(cookieState => new Cookie(cookieState.Name, cookieState.Value));
        }
    }
}
