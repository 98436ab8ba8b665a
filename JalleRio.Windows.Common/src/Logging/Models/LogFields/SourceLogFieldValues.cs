/*
 * Where an action started: editor, dashboard, details view or share link. Editor is the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum SourceLogFieldValues
    {
        [LogFieldValue("editor")]
        Editor,

        [LogFieldValue("dashboard")]
        Dashboard,

        [LogFieldValue("details_view")]
        DetailsView,

        [LogFieldValue("share_view_link")]
        ShareViewLink
    }
}
