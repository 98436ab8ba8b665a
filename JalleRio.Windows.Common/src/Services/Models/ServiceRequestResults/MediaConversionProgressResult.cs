using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Services.Models.Tokens;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// One poll of a conversion job. Once finished, the results and the finish token are set.
    /// </summary>
    public class MediaConversionProgressResult : ResultBase {
        [JsonProperty("status")]
        public MediaConversionStatus Status { get; set; }

        [JsonProperty("progress")]
        public double? Progress { get; set; }

        [JsonProperty("results")]
        public JToken Results { get; set; }

        [JsonProperty("finish_token")]
        public MediaConversionToken ConversionFinishedToken { get; set; }
    }
}
