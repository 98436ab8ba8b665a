/*
 * Serves a resource, through the base class, for requests whose URL equals the configured one. The
 * comparison ignores case, trailing slashes in both URLs and trailing '?' in the request URL.
 */
using System;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class ExactUrlResourceMapping: UrlResourceMappingBase
    {
        private readonly string urlToMatch;

        public ExactUrlResourceMapping(string urlToMatch, string resourcePath, 
                                       ResourceType resourceType, Models.CefRequestResponseDetails responseDetails = null):
            base(responseDetails, resourcePath, resourceType)
        {
            this.urlToMatch = urlToMatch.TrimEnd(new[] { '/' });
        }

        protected override bool IsUrlMatching(string url)
        {
            return string.Equals(url.TrimEnd(new[] { '/', '?' }), urlToMatch, StringComparison.OrdinalIgnoreCase);
        }
    }
}
