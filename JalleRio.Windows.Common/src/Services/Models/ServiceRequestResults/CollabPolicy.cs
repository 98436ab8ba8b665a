using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Meeting server host and the signed policy that is sent to it.
    /// </summary>
    public class CollabPolicy {
        [JsonProperty("hostname")]
        public string Hostname { get; set; }

        [JsonProperty("policy")]
        public string Policy { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }
    }
}
