/*
 * Holds the platform block of a log line. Type is written by StringEnumConverter, so Desktop
 * appears as "Desktop"; the remaining properties, network_status included, are plain strings
 * written as assigned, with no conversion in this class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Logging.Interfaces;

namespace JalleRio.Windows.Logging.Models
{
    public class GlassBoxLogPlatform
    {
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PlatformType Type { get; set; }

        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("app_language")]
        public string AppLanguage { get; set; }

        [JsonProperty("device_id")]
        public string DeviceId { get; set; }

        [JsonProperty("network_status")]
        public string NetworkStatus { get; set; }

        [JsonProperty("os")]
        public string OperatingSystem { get; set; }

        [JsonProperty("os_version")]
        public string OperatingSystemVersion { get; set; }
    }
}
