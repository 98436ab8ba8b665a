/*
 * Serves a resource, through the base class, for any URL that contains the configured fragment.
 * The search uses invariant culture and ignores case, and an empty fragment matches every URL.
 */
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class PartialUrlResourceMapping: UrlResourceMappingBase
    {
        private readonly string partialUrlToMatch;

        public PartialUrlResourceMapping(string partialUrlToMatch, string resourcePath, 
                                         ResourceType resourceType, CefRequestResponseDetails responseDetails = null):
            base(responseDetails, resourcePath, resourceType)
        {
            this.partialUrlToMatch = partialUrlToMatch;
        }

        protected override bool IsUrlMatching(string url)
        {
            return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(url, partialUrlToMatch, System.Globalization.CompareOptions.IgnoreCase) >= 0;
        }
    }
}
