/*
 * Answers a CEF request with a synchronous action when the request URL equals a configured URL.
 * The comparison ignores case and trailing slashes. The action's result is wrapped in a completed
 * task, and the response factory is ignored.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class ExactUrlActionMapping: UrlMappingBase
    {
        private readonly string urlToMatch;
        private readonly Func<CefRequest, CefRequestResponse> action;

        public ExactUrlActionMapping(string urlToMatch, 
                                     Func<CefRequest, CefRequestResponse> action)
        {
            // Only '/' is trimmed here, so a configured URL ending in '?' keeps that character.
            this.urlToMatch = urlToMatch.TrimEnd(new[] { '/' });
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return string.Equals(request.Url.TrimEnd(new[] { '/', '?' }), urlToMatch, StringComparison.OrdinalIgnoreCase);
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request, 
                                                                  ICefRequestResponseFactory responseFactory)
        {
            return Task.FromResult(action(request));
        }
    }
}
