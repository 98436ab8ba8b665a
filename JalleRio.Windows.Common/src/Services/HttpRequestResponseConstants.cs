/*
 * HTTP header and cookie names plus a default User-Agent, shared as constants. Because they are
 * const, their values are copied into each assembly that uses them at compile time.
 */
namespace JalleRio.Windows.Common.Services
{
    public static class HttpRequestResponseConstants
    {
        public const string DefaultUserAgent = "Lorvino/1.0 CFNetwork";

        public const string AuthorizationHeaderName = "authorization";
        public const string CsrfTokenHeaderName = "X-CSRFToken";
        public const string CsrfCookieName = "csrftoken";

        public const string CookieHeaderName = "Cookie";
        public const string SetCookieHeaderName = "Set-Cookie";
    }
}
