/*
 * Maps a log record sent as JSON onto typed properties. The JSON field names, such as levelname,
 * msg and created, are set in the attributes. Further fields describe the desktop app's session,
 * version, locale, OS and network status.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    using Newtonsoft.Json;

    using JalleRio.Windows.Common.Models;

    public class LegacyLogMessageData
    {
        [JsonProperty(PropertyName = "levelname")]
        public string LevelName { get; set; }

        /// <summary>
        /// Declared as object so the JSON value is accepted whatever its JSON type, number or
        /// string.
        /// </summary>
        [JsonProperty(PropertyName = "levelno")]
        public object LevelNumber { get; set; }

        /// <summary>
        /// Typed as double, so fractional seconds survive; the millisecond part also arrives
        /// separately in msecs.
        /// </summary>
        [JsonProperty(PropertyName = "created")]
        public double CreationTotalSeconds { get; set; }

        [JsonProperty(PropertyName = "msecs")]
        public int CreationMilliseconds { get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "relativeCreated")]
        public int RelativeCreated { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string LoggerName { get; set; }

        /// <summary>
        /// The JSON field lorvinoId is read into this Oid property.
        /// </summary>
        [JsonProperty(PropertyName = "lorvinoId")]
        public Oid Oid { get; set; }

        [JsonProperty(PropertyName = "desktopNetworkStatus")]
        public string DesktopAppNetworkStatus { get; set; }

        [JsonProperty(PropertyName = "desktopSessionId")]
        public string DesktopAppSessionId { get; set; }

        [JsonProperty(PropertyName = "desktopVersion")]
        public string DesktopAppVersion { get; set; }

        [JsonProperty(PropertyName = "desktopLocale")]
        public string DesktopAppLanguage { get; set; }

        [JsonProperty(PropertyName = "desktopOS")]
        public string DesktopOS { get; set; }
    }
}
