/*
 * Direction of a sync job; Download is 0 and so the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum SyncJobTypeLogFiledValues
    {
        [LogFieldValue("download")]
        Download,

        [LogFieldValue("upload")]
        Upload
    }
}
