/*
 * Maps a Google image search reply so that each thumbnail is read as
 * ImageSearchResult.Items[i].EscapedThumbnailUrl; a missing responseData or results key leaves
 * that level null.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Google image search reply: {"responseData": {"results": [{"tbUrl": ...}]}}.
    /// </summary>
    public class GoogleSearchResult {
        [JsonProperty("responseData")]
        public GoogleImageSearchData ImageSearchResult { get; set; }

        public class GoogleImageSearchData {
            [JsonProperty("results")]
            public GoogleImage[] Items { get; set; }
        }

        public class GoogleImage {
            [JsonProperty("tbUrl")]
            public string EscapedThumbnailUrl { get; set; }
        }
    }
}
