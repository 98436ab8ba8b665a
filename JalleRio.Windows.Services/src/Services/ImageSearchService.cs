/*
 * Wraps four image search calls around the injected IHttpClient, each built as a fluent chain: a
 * GET or token request, then WithXLorvinoHeader, then a terminal call that shapes the returned
 * value.
 */
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Services
{
    /// <summary>
    /// Image search calls for the editor; every request carries the product header added by
    /// WithXLorvinoHeader.
    /// </summary>
    public class ImageSearchService : IImageSearchService
    {
        /// <summary>
        /// Shared by all four methods; the class holds no other state.
        /// </summary>
        private readonly IHttpClient httpClient;

        public ImageSearchService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// The caller passes the complete url; the response comes back wrapped in a
        /// ServiceRequestResult rather than bare.
        /// </summary>
        public async Task<ServiceRequestResult<GoogleSearchResult>> GoogleSearch(string url)
        {
            return await httpClient.GetAsync<GoogleSearchResult>(url).WithXLorvinoHeader().AsServiceRequestResult();
        }

        public async Task<ServiceRequestResult<BingSearchResultWrapper>> BingSearch(string url)
        {
            return await httpClient.GetAsync<BingSearchResultWrapper>(url).WithXLorvinoHeader().AsServiceRequestResult();
        }

        public async Task<ServiceRequestResult<ImageSearchResult>> LorvinoSearch(byte[] parameters)
        {
            // Unlike the url-based calls, this sends an ImageSearchTokenRequest with the
            // parameters bytes as its content.
            return await httpClient.SendTokenRequestAsync<ImageSearchResult>(new ImageSearchTokenRequest()).WithContent(parameters).WithXLorvinoHeader().AsServiceRequestResult();
        }

        public async Task<string> FlickrSearch(string url)
        {
            // Returns a plain string; callers should expect the null passed to
            // InCaseOfErrorReturn.
            return await httpClient.GetAsync<string>(url).WithXLorvinoHeader().InCaseOfErrorReturn(null);
        }
    }
}
