/*
 * Defines the top-level JSON shape of one log line with the keys event_source, user, core,
 * platform and body. Body is typed object, so whatever payload is assigned serializes with its own
 * property names.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Logging.Models
{
    public class GlassBoxLogLine
    {
        [JsonProperty(PropertyName = "event_source")]
        public GlassBoxPlatformEventSource PlatformEventSource { get; set; }

        [JsonProperty(PropertyName = "user")]
        public GlassBoxLogUserData UserAttribues { get; set; }

        [JsonProperty(PropertyName = "core")]
        public GlassBoxLogCore CoreAttributes { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public GlassBoxLogPlatform PlatformAttributes { get; set; }

        [JsonProperty(PropertyName = "body")]
        public object Body { get; set; }
    }
}
