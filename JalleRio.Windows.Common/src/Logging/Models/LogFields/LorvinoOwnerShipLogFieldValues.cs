/*
 * Ownership labels for log fields; Owned is 0, the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum LorvinoOwnerShipLogFieldValues
    {
        [LogFieldValue("owned")]
        Owned,

        [LogFieldValue("shared")]
        Shared,
    }
}
