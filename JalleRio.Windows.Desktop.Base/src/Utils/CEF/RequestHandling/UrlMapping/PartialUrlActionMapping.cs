/*
 * Answers a CEF request with a synchronous action when the request URL contains a configured
 * fragment anywhere, ignoring case. The action's result is wrapped in a completed task, and the
 * response factory is not used.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class PartialUrlActionMapping: UrlMappingBase
    {
        private readonly string partialUrlToMatch;
        private readonly Func<CefRequest, CefRequestResponse> action;

        public PartialUrlActionMapping(string partialUrlToMatch, 
                                       Func<CefRequest, CefRequestResponse> action)
        {
            this.partialUrlToMatch = partialUrlToMatch;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var requestUrl = request.Url;
            // This is a substring search using invariant culture rules while ignoring case.
            // IndexOf returns 0 for an empty fragment, so an empty partialUrlToMatch matches every
            // request.
            return System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(requestUrl, partialUrlToMatch, System.Globalization.CompareOptions.IgnoreCase) >= 0;
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request, 
                                                                  ICefRequestResponseFactory responseFactory)
        {
            // The action runs synchronously before the task exists, so its exceptions surface
            // directly to the caller.
            return Task.FromResult(action(request));
        }
    }
}
