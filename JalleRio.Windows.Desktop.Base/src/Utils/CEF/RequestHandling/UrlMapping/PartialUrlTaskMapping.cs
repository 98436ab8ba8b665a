/*
 * Answers a CEF request with an asynchronous action when the request URL contains a configured
 * fragment anywhere. The search uses invariant culture and ignores case. An empty fragment matches
 * every request because IndexOf then returns 0.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class PartialUrlTaskMapping: UrlMappingBase
    {
        private readonly string partialUrlToMatch;
        private readonly Func<CefRequest, Task<CefRequestResponse>> action;

        public PartialUrlTaskMapping(string partialUrlToMatch, Func<CefRequest, Task<CefRequestResponse>> action)
        {
            this.partialUrlToMatch = partialUrlToMatch;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var requestUrl = request.Url;
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(requestUrl, partialUrlToMatch, CompareOptions.IgnoreCase) >= 0;
        }

        /// <summary>
        /// The action supplies the response, and any exception it throws comes back through the
        /// returned task.
        /// </summary>
        public override async Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            return await action(request);
        }
    }
}
