using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// Whether an email address may be invited to collaborate, for each product.
    /// </summary>
    public class CanBeInvitedResult {
        [JsonProperty("can_collaborate_core")]
        public bool CanBeInvitedToCore { get; set; }

        [JsonProperty("can_collaborate_pitch")]
        public bool CanBeInvitedToPitch { get; set; }
    }
}
