/*
 * Collaborator role change, logged through LogFieldValue as editor, viewer or unsubscribe.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Core.Models.Logging
{
    public enum LorvinoCollaboratorRole
    {
        [LogFieldValue("editor")]
        MakeEditor,

        [LogFieldValue("viewer")]
        MakeViewer,

        [LogFieldValue("unsubscribe")]
        Unsubscribe
    }
}
