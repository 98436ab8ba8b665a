/*
 * Forwards the Flash editor's image-search requests for several providers to an image search
 * service and returns the provider's raw response text. Each thumbnail URL found in a successful
 * result is recorded in a set. IsUrlValidForOnlineOperation returns true only for URLs in that
 * set. Failed searches return an empty result shaped like that provider's response, and the
 * recommendation endpoint always returns empty JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Handles searching requests for flash, and marks the search result image as used online.
    /// </summary>
    public class FlashImageSearcher : BaseResourceLoaderWithUrlMapping, IFlashImageSearcher
    {
        private readonly IImageSearchService imageSearchService;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        /// <summary>
        /// Holds thumbnail URLs collected from successful searches, storing repeated URLs once.
        /// Nothing in this class removes entries, so the set grows for the life of the instance.
        /// </summary>
        private readonly HashSet<String> thumbnails;

        public FlashImageSearcher(ICefRequestResponseFactory cefRequestResponseFactory, IImageSearchService imageSearchService, IDiagnosticsLoggingHelper diagnosticsLoggingHelper) : base(cefRequestResponseFactory)
        {
            this.imageSearchService = imageSearchService;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.thumbnails = new HashSet<string>();
        }

        #region BaseResourceLoaderWithUrlMapping

        /// <summary>
        /// It should return true for the collected thumbnail urlsresults from the requests we have set up to answer.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public override Boolean IsUrlValidForOnlineOperation(String url)
        {
            return this.thumbnails.Contains(url);
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {
                new StartsWithUrlTaskMapping("http://ajax.googleapis.com/ajax/services/search/images", this.GoogleSearchAsync),
                new ExactUrlTaskMapping("https://search.lorvino.com/image/", this.ImageSearchAsync),
                new ExactUrlActionMapping("https://search.lorvino.com/imgrec/", this.ImageRecommendationSearch),
                new StartsWithUrlTaskMapping("https://api.flickr.com/services/rest", this.FlickrSearchAsync),
                new PartialUrlTaskMapping("//lorvino.com/api/v1/coreeditorservice/query-bing", this.BingSearchAsync),
            };
        }

        #endregion

        #region UrlMappingActions

        /// <summary>
        /// Current image search is not working.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private CefRequestResponse ImageRecommendationSearch(CefRequest request)
        {
            return this.GetEmptyJsonResponse();
        }

        private async Task<CefRequestResponse> ImageSearchAsync(CefRequest request)
        {
            // The search query comes from the POST body. With no body, or with an invalid service
            // result, the page receives empty JSON and no thumbnails are recorded.
            var postData = this.GetPostDataContent(request.PostData);
            if (postData == null)
            {
                return this.GetEmptyJsonResponse();
            }

            var resultWrapper = await imageSearchService.LorvinoSearch(postData);

            if (!resultWrapper.IsValidResult())
            {
                return this.GetEmptyJsonResponse();
            }

            foreach (var item in resultWrapper.Content.Items.Values)
            {
                thumbnails.Add(item.ThumbnailUrl);
            }

            return resultWrapper.ContentAsString.ToResponse();
        }

        private async Task<CefRequestResponse> GoogleSearchAsync(CefRequest request)
        {
            var url = request.Url;
            var resultWrapper = await imageSearchService.GoogleSearch(url);

            if (!resultWrapper.IsValidResult())
            {
                return this.GetEmptyGoogleSearchResult();
            }

            foreach (var item in resultWrapper.Content.ImageSearchResult.Items)
            {
                thumbnails.Add(Uri.UnescapeDataString(item.EscapedThumbnailUrl));
            }

            return resultWrapper.ContentAsString.ToResponse();
        }

        private CefRequestResponse GetEmptyGoogleSearchResult()
        {
            // Returns a Google-style body with an empty results list, an estimated count of zero
            // and status 200, so a failed search reads as one with no hits.
            return ("{\"responseData\": { \"results\": [ ], \"cursor\": { \"estimatedResultCount\": 0} }, \"responseStatus\": 200}").ToResponse();
        }

        private async Task<CefRequestResponse> BingSearchAsync(CefRequest request)
        {
            var url = request.Url;
            var resultWrapper = await imageSearchService.BingSearch(url);

            if (!resultWrapper.IsValidResult())
            {
                return this.GetEmptyBingSearchResult();
            }

            // Only the first element of ResultItems is read, and images without a thumbnail media
            // URL are skipped. ToHttps is applied before unescaping, so the unescaped https form
            // is what gets stored.
            foreach (var item in resultWrapper.Content.SearchResult.ResultItems[0].Images)
            {
                if (item.Thumbnail != null && item.Thumbnail.EscapedMediaUrl != null)
                {
                    thumbnails.Add(Uri.UnescapeDataString(item.Thumbnail.EscapedMediaUrl.ToHttps()));
                }
            }

            return resultWrapper.ContentAsString.ToResponse();
        }

        private CefRequestResponse GetEmptyBingSearchResult()
        {
            // A Bing-style body holding one result with an empty Image list.
            return ("{\"d\":{\"results\":[{\"Image\":[]}]}}").ToResponse();
        }
        
        private async Task<CefRequestResponse> FlickrSearchAsync(CefRequest request)
        {
            var url = request.Url;
            var result = await imageSearchService.FlickrSearch(url);

            if (result == null)
            {
                return this.GetEmptyResponse();
            }

            // The raw XML is forwarded only if its URLs were collected without error. Otherwise an
            // empty response is returned even though the service produced text.
            if (CollectFlickrImageUrls(result))
            {
                return result.ToResponse();
            }
            else
            {
                return this.GetEmptyResponse();
            }
        }

        /// <summary>
        /// Loads the XML and records the url_s attribute of every /rsp/photos/photo element. Any
        /// exception, such as malformed XML or a photo without url_s, is logged and returns false.
        /// URLs added before the failure remain in the set.
        /// </summary>
        private Boolean CollectFlickrImageUrls(String result)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadNormalizedXmlContent(result);

                foreach (XmlNode node in doc.SelectNodes("/rsp/photos/photo"))
                {
                    thumbnails.Add(node.Attributes["url_s"].Value);
                }

                return true;
            }
            catch (Exception e)
            {
                diagnosticsLoggingHelper.LogException(e);
                return false;
            }
        }
        #endregion
    }
}
