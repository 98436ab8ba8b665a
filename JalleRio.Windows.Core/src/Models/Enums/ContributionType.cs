/*
 * Contribution roles, each serialized to JSON as the lowercase string given in its JsonValue
 * attribute.
 */
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.Models.Enums
{
    public enum ContributionType
    {
        [JsonValue("editor")]
        Editor,
        [JsonValue("viewer")]
        Viewer,
        [JsonValue("commenter")]
        Commenter
    }
}
