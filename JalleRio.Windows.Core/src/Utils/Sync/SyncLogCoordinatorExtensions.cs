/*
 * Builds and completes the structured log entries used by the sync coordinator. An entry's action
 * and object fields come from the LogInformationAttribute on a SyncStep or SyncAction value. Extra
 * fields are then chained on through AddField, whose returned entry is always carried forward.
 * LogWithSyncFunnelInfo is the final call: it adds the shared funnel fields and writes the entry
 * with its status.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public static class SyncLogCoordinatorExtensions
    {
        public static IStructuredLogEntry CreateLogEntryForSyncStep(
            this IStructuredLogging structuredLogging, 
            SyncStep syncStep, 
            TriggerLogFieldValues triggerFieldValue)
        {
            // The step value must carry a LogInformationAttribute, since its action and object
            // values are read without a check.
            var logInformation = EnumHelpers.GetAttribute<LogInformationAttribute>(syncStep);

            return structuredLogging.Create(logInformation.ActionLogFieldValue, logInformation.ObjectLogFieldValue, triggerFieldValue);
        }

        public static IStructuredLogEntry CreateLogEntryForSyncAction(
            this IStructuredLogging structuredLogging,
            SyncAction syncAction, 
            TriggerLogFieldValues triggerFieldValue)
        {
            var logInformation = EnumHelpers.GetAttribute<LogInformationAttribute>(syncAction);

            return structuredLogging.Create(logInformation.ActionLogFieldValue, logInformation.ObjectLogFieldValue, triggerFieldValue);
        }

        /// <summary>
        /// The funnel fields are added in a fixed order: upload type if needed, lorvino ids,
        /// detailed lorvino info, then process_id. LogWithStatus writes the entry last.
        /// </summary>
        public static void LogWithSyncFunnelInfo(
            this IStructuredLogEntry logEntry,
            LorvinoDescriptor lorvinoDescriptor,
            StatusLogFieldValues status,
            string processId,
            bool logUploadType,
            bool isSyncedLorvino)
        {
            logEntry
                .WithUploadTypeIfNeeded(logUploadType, isSyncedLorvino)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .WithProcessId(processId)
                .LogWithStatus(status);
        }

        public static IStructuredLogEntry WithProcessId(this IStructuredLogEntry logEntry, string processId)
            => logEntry.AddField("process_id", processId, false);

        /// <summary>
        /// For example, with logUploadType true and isSyncedLorvino false, the field is upload_type
        /// New. With logUploadType false, the entry is returned unchanged.
        /// </summary>
        public static IStructuredLogEntry WithUploadTypeIfNeeded(this IStructuredLogEntry logEntry, bool logUploadType, bool isSyncedLorvino) =>
            logUploadType
                ? logEntry.AddField("upload_type", isSyncedLorvino ? UploadTypeLogFieldValues.Sync : UploadTypeLogFieldValues.New, false)
                : logEntry;

        public static IStructuredLogEntry WithMediaSyncInfo(this IStructuredLogEntry logEntry, string fileName) =>
            logEntry.WithMediaSyncInfo(fileName, null);
        /// <summary>
        /// filesize is added only when a value is given, so the one-argument overload logs only the
        /// file name.
        /// </summary>
        public static IStructuredLogEntry WithMediaSyncInfo(this IStructuredLogEntry logEntry, string fileName, long? fileSize)
        {
            logEntry = logEntry.AddField("filename", fileName, false);
            if (fileSize.HasValue)
            {
                logEntry = logEntry.AddField("filesize", fileSize.ToString(), false);
            }

            return logEntry;
        }

        /// <summary>
        /// Both counts are written as their int ToString text, for example 3 retries across 12
        /// files.
        /// </summary>
        public static IStructuredLogEntry WithMediaRetries(this IStructuredLogEntry logEntry, int totalRetryCount, int mediaFilesCount)
        {
            logEntry = logEntry.AddField("number_of_retries", totalRetryCount.ToString(), false);
            logEntry = logEntry.AddField("number_of_mediafiles", mediaFilesCount.ToString(), false);

            return logEntry;
        }
    }
}
