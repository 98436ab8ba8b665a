/*
 * Permission levels, each tied by a JsonValue attribute to a lowercase string.
 */
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Services.Models
{
    public enum PermissionType
    {
        [JsonValue("editor")] Editor,

        [JsonValue("commenter")] Commenter,

        [JsonValue("viewer")] Viewer
    }
}
