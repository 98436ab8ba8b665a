/*
 * Defines a URL mapping as a pair: a test for whether a request belongs to it, and an asynchronous
 * producer of its response.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping
{
    using System.Threading.Tasks;

    using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
    using JalleRio.Windows.Desktop.Utils.CEF.Models;

    using Xilium.CefGlue;

    public abstract class UrlMappingBase
    {
        public abstract bool IsProcessingRequest(CefRequest request);

        /// <summary>
        /// Receives the factory so that mappings can build responses from resources.
        /// </summary>
        public abstract Task<CefRequestResponse> GetResponseAsync(CefRequest request, ICefRequestResponseFactory responseFactory);
    }
}
