/*
 * Permission change outcomes (editor, viewer, unsubscribe); Editor is 0, the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum LorvinoPermissionChangeStatusValue
    {
        [LogFieldValue("editor")]
        Editor,
        [LogFieldValue("viewer")]
        Viewer,
        [LogFieldValue("unsubscribe")]
        Unsubscribe,
    }
}
