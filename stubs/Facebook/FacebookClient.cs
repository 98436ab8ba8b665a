// Stand-in for the Facebook SDK for .NET (a sign-in service, not rebuilt here); written from the project's callers: see README.md.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace Facebook
{
    /// <summary>
    /// Builds the OAuth dialog url and reads the redirect that the login page ends on; it calls no
    /// service.
    /// </summary>
    public class FacebookClient
    {
        private const string OAuthDialogUrl = "https://www.facebook.com/dialog/oauth";

        /// <summary>
        /// Each public property of the parameters object becomes a query parameter of the dialog url.
        /// </summary>
        public Uri GetLoginUrl(object parameters)
        {
            var query = string.Join("&", parameters.GetType().GetProperties()
                .Select(p => p.Name + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(parameters, null)) ?? string.Empty)));

            return new Uri(OAuthDialogUrl + "?" + query);
        }

        /// <summary>
        /// Reads access_token and expires_in (from the fragment of an implicit-flow redirect) or
        /// error and error_reason (from the query); false when the url holds neither.
        /// </summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult result)
        {
            result = null;
            if (url == null || !url.IsAbsoluteUri)
            {
                return false;
            }

            var values = HttpUtility.ParseQueryString(url.Query);
            values.Add(HttpUtility.ParseQueryString(url.Fragment.TrimStart('#')));

            if (values["access_token"] == null && values["error"] == null)
            {
                return false;
            }

            result = new FacebookOAuthResult(values);
            return true;
        }
    }

    public class FacebookOAuthResult
    {
        private readonly string error;

        internal FacebookOAuthResult(NameValueCollection values)
        {
            AccessToken = values["access_token"];
            error = values["error"];
            ErrorReason = values["error_reason"];
            long seconds;
            Expires = long.TryParse(values["expires_in"], out seconds) && seconds > 0
                ? DateTime.UtcNow.AddSeconds(seconds)
                : DateTime.MaxValue;
        }

        public string AccessToken { get; }

        public DateTime Expires { get; }

        public string ErrorReason { get; }

        public bool IsSuccess => error == null;
    }
}
