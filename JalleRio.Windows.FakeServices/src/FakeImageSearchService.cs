/*
 * Stands in for the image search service with canned results. Each search ignores its argument and
 * completes at once: three return a freshly constructed, empty ServiceRequestResult, and the
 * Flickr search returns an empty string.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;

using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
namespace JalleRio.Windows.FakeServices
{
    public class FakeImageSearchService : IImageSearchService
    {
        public async Task<ServiceRequestResult<GoogleSearchResult>> GoogleSearch(string url)
        {
            return await Task.FromResult(new ServiceRequestResult<GoogleSearchResult>());
        }

        public async Task<ServiceRequestResult<ImageSearchResult>> LorvinoSearch(byte[] parameters)
        {
            return await Task.FromResult(new ServiceRequestResult<ImageSearchResult>());
        }

        public async Task<string> FlickrSearch(string url)
        {
            // The result is an empty string rather than null, so string operations on it do not
            // throw.
            return await Task.FromResult("");
        }

        public async Task<ServiceRequestResult<BingSearchResultWrapper>> BingSearch(string url)
        {
            return await Task.FromResult(new ServiceRequestResult<BingSearchResultWrapper>());

        }
    }
}
