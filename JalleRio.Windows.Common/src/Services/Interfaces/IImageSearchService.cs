/*
 * MEF contract for image search across several providers. Three searches return typed results
 * wrapped in ServiceRequestResult, while FlickrSearch returns raw text. The Lorvino search takes
 * byte parameters instead of a URL.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Models.ServiceRequestResults;

[InheritedExport]
    public interface IImageSearchService
    {
        Task<ServiceRequestResult<GoogleSearchResult>> GoogleSearch(string url);

        Task<ServiceRequestResult<BingSearchResultWrapper>> BingSearch(string url);

        Task<ServiceRequestResult<ImageSearchResult>> LorvinoSearch(byte[] parameters);

        Task<string> FlickrSearch(string url);
    }
}
