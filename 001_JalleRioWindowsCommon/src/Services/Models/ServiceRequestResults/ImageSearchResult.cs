using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Image search reply; the items are handed on to the editor as they came.
    /// </summary>
    public class ImageSearchResult {
        [JsonProperty("items")]
        public JArray Items { get; set; }
    }
}
