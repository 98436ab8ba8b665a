/*
 * Shared base for service replies, mapping the JSON success flag and numeric status code.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    public abstract class ResultBase {
        [JsonProperty("success")]
        public bool IsSucceeded { get; set; }

        [JsonProperty("status_code")]
        public int StatusCode { get; set; }
    }
}
