/*
 * Models for GlassBox lines; the user data's SessionId serializes under the JSON name session_id.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Logging.Interfaces;

namespace JalleRio.Windows.Logging.Models
{
    public class GlassBoxPlatformEventSource
    {

    }

    public class GlassBoxLogUserData
    {
        [JsonProperty(PropertyName = "session_id")]
        public string SessionId { get; set; }
    }
}
