using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Server reply that finalizes a media upload, naming the stored media.
    /// </summary>
    public class MediaUploadResult : ResultBase {
        [JsonProperty("media_id")]
        public string MediaId { get; set; }

        [JsonProperty("media_url")]
        public string MediaUrl { get; set; }

        [JsonProperty("mime")]
        public string MimeType { get; set; }

        [JsonProperty("original_filename")]
        public string OriginalFileName { get; set; }
    }
}
