/*
 * Contribution roles, each paired through JsonValue with a lowercase JSON string such as "editor".
 */
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models.Share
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
