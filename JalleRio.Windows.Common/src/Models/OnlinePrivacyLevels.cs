using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Three online privacy levels whose log strings match those used by DesktopPrivacyLevel.
    /// </summary>
    public enum OnlinePrivacyLevels
    {
        [LogFieldValue("private")]
        Private,

        [LogFieldValue("hidden")]
        Hidden,

        [LogFieldValue("public")]
        Public
    }
}
