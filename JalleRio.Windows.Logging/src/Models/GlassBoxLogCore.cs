/*
 * Holds the core block of a log line. The three enum properties are written by StringEnumConverter
 * as member names, so EventType DragObject appears as "DragObject", while client_time and
 * schema_id are written as numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Logging.Interfaces;

namespace JalleRio.Windows.Logging.Models
{
    public class GlassBoxLogCore
    {
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CoreType Type { get; set; }

        [JsonProperty("event_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CoreEventType EventType { get; set; }

        [JsonProperty("event_source")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CoreEventSource EventSource { get; set; }

        [JsonProperty("client_time")]
        public long ClientTime { get; set; }

        [JsonProperty("schema_id")]
        public long SchemaId { get; set; }
    }
}
