/*
 * Deserializes the reply to a media-upload init call; besides ResultBase's success and status
 * fields it gives the upload target, a completion token, MIME type, parameters and a
 * conversion-needed flag.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    public class MediaUploadInitResult : ResultBase {
        [JsonProperty("conversion")]
        public bool IsConversionNeeded { get; set; }

        [JsonProperty("upload_to")]
        public string UploadUrl { get; set; }

        [JsonProperty("success_hmac_token")]
        public EditorServiceToken CompletionToken { get; set; }

        [JsonProperty("mime")]
        public string MimeType { get; set; }

        [JsonProperty("params")]
        public string Parameters { get; set; }
    }
}
