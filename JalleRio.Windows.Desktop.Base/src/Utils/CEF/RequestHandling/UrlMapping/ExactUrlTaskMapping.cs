/*
 * Answers a CEF request with an asynchronous action when its URL equals a configured URL, ignoring
 * case and trailing '/' characters. The request URL also has any trailing '?' removed before
 * comparing.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class ExactUrlTaskMapping: UrlMappingBase
    {
        private readonly string urlToMatch;
        private readonly Func<CefRequest, Task<CefRequestResponse>> action;

        public ExactUrlTaskMapping(string urlToMatch, Func<CefRequest, Task<CefRequestResponse>> action)
        {
            this.urlToMatch = urlToMatch.TrimEnd(new[] { '/' });
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return string.Equals(request.Url.TrimEnd(new[] { '/', '?' }), urlToMatch, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The response comes entirely from the action's task. Any exception from the action is
        /// returned through this task.
        /// </summary>
        public override async Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            return await action(request);
        }
    }
}
