/*
 * Fluent helpers that add sync job and trigger fields to a structured log entry, each returning
 * that entry so calls chain.
 */
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public static class SyncCommandManagerLogExtensions
    {
        /// <summary>
        /// Writes the job type under the "jobtype" key.
        /// </summary>
        public static IStructuredLogEntry WithSyncJobType(this IStructuredLogEntry logEntry, Common.Logging.Models.LogFields.SyncJobTypeLogFiledValues syncJobType)
        {
            return logEntry.AddField("jobtype", syncJobType, false);
        }

        /// <summary>
        /// Writes the trigger under the generic "type" key.
        /// </summary>
        public static IStructuredLogEntry WithSyncTriggerType(this IStructuredLogEntry logEntry, Common.Logging.Models.LogFields.SyncTriggerTypeLogFieldValues syncTriggerType)
        {
            return logEntry.AddField("type", syncTriggerType, false);
        }
    }
}
