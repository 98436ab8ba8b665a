/*
 * Answers a CEF request with a synchronous action when the request URL begins with a configured
 * prefix. The comparison is ordinal and ignores case. The result is wrapped in a completed task,
 * and the response factory is not used.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class StartsWithUrlActionMapping: UrlMappingBase
    {
        private readonly string startUrlToMatch;
        private readonly Func<CefRequest, CefRequestResponse> action;

        public StartsWithUrlActionMapping(string startUrlToMatch, 
                                          Func<CefRequest, CefRequestResponse> action)
        {
            this.startUrlToMatch = startUrlToMatch;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return request.Url.StartsWith(startUrlToMatch, StringComparison.OrdinalIgnoreCase);
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request, 
                                                                  ICefRequestResponseFactory responseFactory)
        {
            return Task.FromResult(action(request));
        }
    }
}
