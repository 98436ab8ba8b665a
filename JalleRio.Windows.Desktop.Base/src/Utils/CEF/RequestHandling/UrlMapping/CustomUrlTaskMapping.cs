/*
 * Routes a CEF request to an asynchronous handler when a caller-supplied predicate accepts it. The
 * predicate decides matching, and the action's task supplies the response, so the response factory
 * is never used.
 */
using System;
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public class CustomUrlTaskMapping: UrlMappingBase
    {
        private readonly Func<CefRequest, bool> predicate;
        private readonly Func<CefRequest, Task<CefRequestResponse>> action;

        public CustomUrlTaskMapping(Func<CefRequest, bool> predicate, 
                            Func<CefRequest, Task<CefRequestResponse>> action)
        {
            this.predicate = predicate;
            this.action = action;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return predicate(request);
        }

        /// <summary>
        /// Because the method is async, an exception thrown by the action, even before it returns a
        /// task, is surfaced through the returned task.
        /// </summary>
        public override async Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory)
        {
            return await action(request);
        }
    }
}
