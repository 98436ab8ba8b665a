/*
 * Checks whether service replies of various result types carry usable content, wraps raw results
 * into ServiceRequestResult, and runs a request so that it takes at least a set time. Each
 * IsValidResult overload tests only the fields its own type needs.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Services.Models.UserStyles;
using JalleRio.Windows.Common.Utils;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Services.Utils
{
    public static class ServiceModelExtensions
    {
        /// <summary>
        /// The only overload that accepts a null result; the rest read result.Content directly and
        /// need a non-null result.
        /// </summary>
        public static bool IsValidResult(this UserStyleServiceResult result) => 
            result?.UserThemes != null && result.StatusCode.IsSuccessStatusCode();

        public static bool IsValidResult<T>(this ServiceRequestResult<T> result) where T : ResultBase => result.Content != null && result.Content.IsSucceeded && result.Content.StatusCode.IsSuccessStatusCode();

        /// <summary>
        /// Where the generic overload also applies, C# picks this non-generic one for an argument
        /// typed exactly as ServiceRequestResult&lt;MediaConversionResult&gt;, which adds the
        /// MediaEntries check.
        /// </summary>
        public static bool IsValidResult(this ServiceRequestResult<MediaConversionResult> result)
        {
            return result.Content != null && result.Content.IsSucceeded && result.Content.StatusCode.IsSuccessStatusCode() && result.Content.MediaEntries != null;
        }

        public static bool IsValidResult(this ServiceRequestResult<GoogleSearchResult> result) => result.Content != null && result.Content.ImageSearchResult != null && result.Content.ImageSearchResult.Items != null;

        /// <summary>
        /// Needs at least one result item and then checks only the first item's Images, so later
        /// items may still lack images.
        /// </summary>
        public static bool IsValidResult(this ServiceRequestResult<BingSearchResultWrapper> result) => result.Content != null && result.Content.SearchResult != null && result.Content.SearchResult.ResultItems != null && result.Content.SearchResult.ResultItems.Length > 0 && result.Content.SearchResult.ResultItems[0].Images != null;

        public static bool IsValidResult(this ServiceRequestResult<ImageSearchResult> result) => result.Content != null && result.Content.Items != null;

        public static bool IsValidResult(this ServiceRequestResult<CollabPolicy> result) => result.Content != null && !string.IsNullOrWhiteSpace(result.Content.Hostname);

        public static bool IsValidResult(this ServiceRequestResult<XmlUploadResult> result) => result.Content != null && result.Content.IsSucceeded;

        public static bool IsValidResult(this ServiceRequestResult<XmlUploadWithVersionResult> result) => result.Content != null && result.Content.IsSucceeded;

        public static bool IsValidResult(this ServiceRequestResult<OnlineLorvinoXmlVersionResult> result) => result.Content != null;

        /// <summary>
        /// False when Content is null or when Location is blank.
        /// </summary>
        public static bool IsValidResult(this ServiceRequestResult<FileUploadResult> result) => string.IsNullOrWhiteSpace(result.Content?.Location) == false;

        public static ServiceRequestResult<T> ToServiceRequestResult<T>(this T result, string stringResult)
            where T : class
            => new ServiceRequestResult<T> { Content = result, ContentAsString = stringResult };

        public static async Task<ServiceRequestResult<T>> SendRequestWithMinimumTimeFrame<TService, T>(
            this TService service,
            Expression<Func<TService, Task<ServiceRequestResult<T>>>> request,
            int delayInMilliseconds) where T : class
        {
            // Compiling the expression builds the delegate on each call; the request starts at
            // once, and then the timer starts.
            var response = request.Compile()(service);
            var delay = Task.Delay(delayInMilliseconds);

            // Waiting for both makes the call last as long as the slower one: a 100 ms response
            // with a 500 ms delay returns after about 500 ms, and an 800 ms response after about
            // 800 ms. A failing request makes this await throw.
            await Task.WhenAll(response, delay);

            // Both tasks have finished here, so reading Result does not block.
            return response.Result;
        }
    }
}
