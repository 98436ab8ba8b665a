/*
 * Two checkbox states; Checked is 0 and so the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum CheckedLogFieldValues
    {

        [LogFieldValue("checked")]
        Checked,

        [LogFieldValue("unchecked")]
        Unchecked
    }
}
