using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Server reply that finishes a conversion: the converted media entries.
    /// </summary>
    public class MediaConversionResult : ResultBase {
        [JsonProperty("media_entries")]
        public MediaUploadResult[] MediaEntries { get; set; }
    }
}
