using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Image search reply: the found images keyed by id, {"items": {"id": {"thumbnail_url": ...}}};
    /// the reply itself is handed on to the editor as it came.
    /// </summary>
    public class ImageSearchResult {
        [JsonProperty("items")]
        public Dictionary<string, ImageSearchItem> Items { get; set; }

        public class ImageSearchItem {
            [JsonProperty("thumbnail_url")]
            public string ThumbnailUrl { get; set; }
        }
    }
}
