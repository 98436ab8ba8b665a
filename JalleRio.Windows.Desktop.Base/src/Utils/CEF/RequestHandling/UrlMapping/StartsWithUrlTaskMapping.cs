/*
 * Answers a CEF request with an asynchronous action when the request URL begins with a configured
 * prefix, using an ordinal comparison that ignores case. An empty prefix matches every URL.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class StartsWithUrlTaskMapping: UrlMappingBase
    {
        private readonly string startUrlToMatch;
        private readonly Func<CefRequest, Task<CefRequestResponse>> action;

        public StartsWithUrlTaskMapping(string startUrlToMatch, Func<CefRequest, Task<CefRequestResponse>> action)
        {
            this.startUrlToMatch = startUrlToMatch;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return request.Url.StartsWith(startUrlToMatch, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The action's task supplies the response, and any exception from the action is surfaced
        /// through it.
        /// </summary>
        public override async Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            return await action(request);
        }
    }
}
