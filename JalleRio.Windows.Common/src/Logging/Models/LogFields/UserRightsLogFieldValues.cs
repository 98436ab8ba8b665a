namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// Rights labels mixing abilities (can_edit, can_view) with roles (owner, viewer, consumer,
    /// creator); CanEdit is 0 and so the default.
    /// </summary>
    public enum UserRightsLogFieldValues
    {

        [LogFieldValue("can_edit")]
        CanEdit,

        [LogFieldValue("can_view")]
        CanView,
        [LogFieldValue("owner")]
        Owner,
        [LogFieldValue("viewer")]
        Viewer,
        [LogFieldValue("consumer")]
        Consumer,
        [LogFieldValue("creator")]
        Creator,
    }
}
