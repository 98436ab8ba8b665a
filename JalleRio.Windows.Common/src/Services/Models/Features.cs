/*
 * Flags a licence plan grants, read by Newtonsoft.Json from the server's reply; a key the reply
 * leaves out keeps its flag at the bool default of false, so that feature counts as not granted.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    /// <summary>
    /// Features a licence plan grants.
    /// </summary>
    public class Features
    {
        [JsonProperty("core_create")]
        public bool IsCoreCreate { get; set; }

        [JsonProperty("pitch_create")]
        public bool IsPitchCreate { get; set; }

        [JsonProperty("commenting")]
        public bool IsCommentingEnabled { get; set; }

        [JsonProperty("remote_present")]
        public bool CanRemotePresent { get; set; }

        [JsonProperty("pitch_analytics")]
        public bool IsPitchAnalyticsAvailable { get; set; }
    }
}
