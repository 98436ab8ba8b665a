/*
 * What started a sync; autosync has no underscore, unlike timer_sync. Manual is the default.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum SyncTriggerTypeLogFieldValues
    {
        [LogFieldValue("manual")]
        Manual,

        [LogFieldValue("autosync")]
        AutoSync,
        [LogFieldValue("timer_sync")]
        TimerSync,
        [LogFieldValue("wanted")]
        Wanted,
    }
}
