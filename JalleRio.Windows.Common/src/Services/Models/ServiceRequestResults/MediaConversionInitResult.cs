using Newtonsoft.Json;
using JalleRio.Windows.Common.Services.Models.Tokens;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Server reply that starts a conversion job; the token polls its progress.
    /// </summary>
    public class MediaConversionInitResult : ResultBase {
        [JsonProperty("job_id")]
        public string JobId { get; set; }

        [JsonProperty("status_token")]
        public MediaConversionToken ConversionStatusToken { get; set; }
    }
}
