/*
 * Serves a resource, through the base class, for any URL that begins with the configured prefix.
 * The comparison is ordinal and ignores case, and no path boundary is required after the prefix.
 */
using System;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class StartsWithUrlResourceMapping: UrlResourceMappingBase
    {
        private readonly string startUrlToMatch;

        public StartsWithUrlResourceMapping(string startUrlToMatch, string resourcePath, 
                                            ResourceType resourceType, CefRequestResponseDetails responseDetails = null):
            base(responseDetails, resourcePath, resourceType)
        {
            this.startUrlToMatch = startUrlToMatch;
        }

        protected override bool IsUrlMatching(string url)
        {
            return url.StartsWith(startUrlToMatch, StringComparison.OrdinalIgnoreCase);
        }
    }
}
