using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Server reply to a presentation XML upload, with the version the upload got.
    /// </summary>
    public class XmlUploadResult {
        [JsonProperty("success")]
        public bool IsSucceeded { get; set; }

        [JsonProperty("version")]
        public uint Version { get; set; }
    }
}
