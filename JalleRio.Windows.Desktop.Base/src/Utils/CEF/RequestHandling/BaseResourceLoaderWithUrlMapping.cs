/*
 * A resource loader that answers a CEF request with the first URL mapping, in array order, that
 * accepts it. The subclass creates the mappings once, during construction. The claim check and the
 * response use the same first-match lookup. Dispose drops the mappings, so no later request is
 * claimed.
 */
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public abstract class BaseResourceLoaderWithUrlMapping : BaseResourceLoader
    {
        private readonly ICefRequestResponseFactory cefRequestResponseFactory;

        private UrlMappingBase[] orderedUrlMappings;

        public BaseResourceLoaderWithUrlMapping(ICefRequestResponseFactory cefRequestResponseFactory)
        {
            this.cefRequestResponseFactory = cefRequestResponseFactory;
            // The override runs inside the base constructor, before the derived constructor body,
            // so it must not rely on fields that body sets.
            this.orderedUrlMappings = this.CreateOrderedUrlMappings();
        }

        protected abstract UrlMappingBase[] CreateOrderedUrlMappings();

        public override void Dispose()
        {
            this.orderedUrlMappings = null;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            var mapping = this.GetFirstMatchingMapping(request);
            
            return mapping != null;
        }

        public override async Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            var mapping = this.GetFirstMatchingMapping(request);

            // Returns null when no mapping matches; otherwise the mapping builds the response with
            // the shared response factory.
            return mapping == null ? null : await mapping.GetResponseAsync(request, this.cefRequestResponseFactory);
        }

        private UrlMappingBase GetFirstMatchingMapping(CefRequest request)
        {
            var resourcesToCheck = this.orderedUrlMappings;
            // After Dispose the array is null, and ?. makes the lookup return null.
            return resourcesToCheck?.FirstOrDefault(x => x.IsProcessingRequest(request));
        }
    }
}
