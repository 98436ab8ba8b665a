/*
 * Online or offline label; Online is 0, the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum NetworkConnectionLogFieldValues
    {
        [LogFieldValue("online")]
        Online,

        [LogFieldValue("offline")]
        Offline
    }
}
