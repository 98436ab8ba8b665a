/*
 * Privacy levels that each carry two strings: one for logs (LogFieldValue) and one for the Pez
 * format (PezPrivacyLevel). Local and Private log the same text but map to different Pez strings.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Common.Models
{
    public enum DesktopPrivacyLevel
    {
        [LogFieldValue("private")]
        [PezPrivacyLevel("local")]
        Local,

        [LogFieldValue("private")]
        [PezPrivacyLevel("private")]
        Private,

        [LogFieldValue("hidden")]
        [PezPrivacyLevel("hidden")]
        Hidden,

        [LogFieldValue("public")]
        [PezPrivacyLevel("public")]
        Public,

        [LogFieldValue("reusable")]
        [PezPrivacyLevel("reusable")]
        Reusable,

        /// <summary>
        /// Public online, with the copyright kept, so it is not reusable.
        /// </summary>
        [LogFieldValue("public")]
        [PezPrivacyLevel("public")]
        PrivateCopyrighted,

        /// <summary>
        /// Default has the same number as Hidden, and its attributes copy Hidden's, so either name
        /// gives the same strings. A switch cannot list both as separate cases.
        /// </summary>
        [LogFieldValue("hidden")]
        [PezPrivacyLevel("hidden")]
        Default = Hidden
    }
}
