/*
 * Mutable holder for per-session platform details such as OS, app version, language, device and
 * session ids, category and platform, all strings and null until set.
 */
namespace JalleRio.Windows.Common.Logging.Models
{
    public class PlatformInformation
    {
        public string OsVersion { get; set; }

        public string SessionId { get; set; }

        public string AppVersion { get; set; }

        public string Language { get; set; }

        public string DeviceId { get; set; }

        public string Category { get; set; }

        public string Platform { get; set; }
    }
}
