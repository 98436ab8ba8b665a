/*
 * Five labels for log fields, each mapped to its own name in lower case. Local is 0 and so the
 * default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum LorvinoTypeLogFieldValues
    {
        [LogFieldValue("local")]
        Local,

        [LogFieldValue("synced")]
        Synced,
        [LogFieldValue("online")]
        Online,
        [LogFieldValue("private")]
        Private,
        [LogFieldValue("public")]
        Public,
    }
}
