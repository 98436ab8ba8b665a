/*
 * Maps only the larger_overview preview link from a JSON preview object.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteLorvinoPreviewUrls
    {
        [JsonProperty("larger_overview")]
        public string LargerOverview { get; set; }
    }
}
