/*
 * Upload kinds for log fields; Storage is 0 and so the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum UploadTypeLogFieldValues
    {
        [LogFieldValue("storage")]
        Storage,

        [LogFieldValue("coedit")]
        Coedit,
        [LogFieldValue("new")]
        New,
        [LogFieldValue("sync")]
        Sync,
    }
}
