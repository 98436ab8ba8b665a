/*
 * Base class for mappings that answer a matched request with a stored resource instead of a
 * handler. Subclasses supply only IsUrlMatching, and IsProcessingRequest passes the request URL to
 * it. The response is built by the supplied factory from the same details, resource type and path
 * on every call.
 */
using System.Threading.Tasks;
using Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    public abstract class UrlResourceMappingBase: UrlMappingBase
    {
        private readonly string resourcePath;
        private readonly ResourceType resourceType;

        protected CefRequestResponseDetails ResponseDetails { get; private set; }

        protected abstract bool IsUrlMatching(string url);

        protected UrlResourceMappingBase(CefRequestResponseDetails responseDetails, string resourcePath, ResourceType resourceType)
        {
            // A null argument is replaced with default details, so the factory never receives null
            // details.
            this.ResponseDetails = responseDetails ?? new CefRequestResponseDetails();
            this.resourcePath = resourcePath;
            this.resourceType = resourceType;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            return IsUrlMatching(request.Url);
        }

        public override Task<CefRequestResponse> GetResponseAsync(CefRequest request,
                                                                  ICefRequestResponseFactory responseFactory)
        {
            // The same ResponseDetails instance is passed for every request this mapping serves,
            // so a change to it affects all later responses.
            return Task.FromResult(responseFactory.CreateResponseFromResource(ResponseDetails, resourceType, resourcePath));
        }
    }
}
