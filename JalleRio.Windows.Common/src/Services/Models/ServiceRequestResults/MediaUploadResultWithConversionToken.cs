using Newtonsoft.Json;
using JalleRio.Windows.Common.Services.Models.Tokens;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Finalized upload that still needs conversion; the token starts it.
    /// </summary>
    public class MediaUploadResultWithConversionToken : MediaUploadResult {
        [JsonProperty("conversion_token")]
        public MediaConversionToken ConversionToken { get; set; }
    }
}
