/*
 * Declares logging for one sync process id and SyncAction. It covers start, success, cancellation,
 * failure and conflict events, the current step, media file progress and skips, and FLV conversion
 * failure.
 */
using System;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    public interface ISyncLogCoordinator
    {
        SyncAction Action { get; }

        /// <summary>
        /// Both counters are settable, so callers can update them during a sync.
        /// </summary>
        int MediaFilesCount { get; set; }

        int MediaFilesSyncRetryCount { get; set; }

        string ProcessId { get; }

        void LogMediaSynchronizationSucceeded(SyncStep mediaSyncStep, string fileName, long length);

        void LogSynchronizationCancelled();

        void LogSynchronizationFailed(Exception ex);

        void LogSynchronizationFailedBecauseOfConflict();

        void LogSynchronizationStarted();

        void LogSynchronizationSucceeded();

        /// <summary>
        /// fileSize is optional and defaults to null when the size is not supplied.
        /// </summary>
        void SetCurrentMediaFileStep(SyncStep mediaSyncStep, string fileName, long? fileSize = null);

        void SetCurrentStep(SyncStep newCurrentSyncStep);

        void LogDownloadNonAccessibleFileSkipped(string url, MediaDownloadResult result);

        void LogUploadNonExistingFileSkipped(string filePath);

        void LogFlvConversionFailed();
    }
}
