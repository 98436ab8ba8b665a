/*
 * Maps a Bing image search reply onto nested classes, one per JSON level, so a thumbnail is
 * reached as SearchResult.ResultItems[i].Images[j].Thumbnail.EscapedMediaUrl; any level missing
 * from the reply stays null.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Bing image search reply: {"d": {"results": [{"Image": [{"Thumbnail": {"MediaUrl": ...}}]}]}}.
    /// </summary>
    public class BingSearchResultWrapper {
        [JsonProperty("d")]
        public BingSearchResult SearchResult { get; set; }

        public class BingSearchResult {
            [JsonProperty("results")]
            public BingResultItem[] ResultItems { get; set; }
        }

        public class BingResultItem {
            [JsonProperty("Image")]
            public BingImage[] Images { get; set; }
        }

        public class BingImage {
            [JsonProperty("Thumbnail")]
            public BingThumbnail Thumbnail { get; set; }
        }

        public class BingThumbnail {
            /// <summary>
            /// Kept exactly as the JSON string arrives; no unescaping happens here.
            /// </summary>
            [JsonProperty("MediaUrl")]
            public string EscapedMediaUrl { get; set; }
        }
    }
}
