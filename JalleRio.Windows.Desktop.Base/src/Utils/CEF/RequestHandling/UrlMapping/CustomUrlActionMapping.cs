/*
 * Routes a CEF request to a synchronous handler when a caller-supplied predicate accepts it.
 * IsProcessingRequest simply runs the predicate, and GetResponseAsync runs the action and wraps
 * its result in an already completed task without using the response factory.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class CustomUrlActionMapping: UrlMappingBase
    {
        private readonly Func<CefRequest, bool> predicate;
        private readonly Func<CefRequest, CefRequestResponse> action;

        public CustomUrlActionMapping(Func<CefRequest, bool> predicate, 
                                      Func<CefRequest, CefRequestResponse> action)
        {
            this.predicate = predicate;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return predicate(request);
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request, 
                                                                  ICefRequestResponseFactory responseFactory)
        {
            // The action runs before the task is created, so an exception it throws reaches the
            // caller directly instead of being stored in the returned task.
            return Task.FromResult(action(request));
        }
    }
}
