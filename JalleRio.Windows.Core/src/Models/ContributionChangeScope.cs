/*
 * Scope of a contribution change; LogFieldValue attaches the lowercase log field text to each
 * member.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Core.Models
{
    public enum ContributionChangeScope
    {
        [LogFieldValue("team")]
        Team,

        [LogFieldValue("individual")]
        Individual,

        [LogFieldValue("both")]
        Both
    }
}
