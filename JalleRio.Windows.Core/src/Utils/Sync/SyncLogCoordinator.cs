/*
 * Turns the progress of one synchronization run into structured log entries that share one process
 * id, so each step's start, retries and outcome can be followed as a funnel. Callers report step
 * changes through SetCurrentStep, individual media files through SetCurrentMediaFileStep, and the
 * end of the run through one of the LogSynchronization methods. The coordinator remembers the open
 * step and the last media file name, and it closes the open step before it logs the run's outcome.
 * Every entry is built with the extension methods and written by LogWithSyncFunnelInfo.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public class SyncLogCoordinator : ISyncLogCoordinator
    {
        private readonly IStructuredLogging structuredLogging;
        private readonly IKeyGenerator keyGenerator;
        private readonly TriggerLogFieldValues triggerFieldValue;
        private readonly LorvinoDescriptor lorvinoDescriptor;
        private readonly bool logUploadType;
        /// <summary>
        /// Computed once from whether the descriptor's Oid is valid. When logUploadType is true, it
        /// decides whether upload_type is logged as Sync or New.
        /// </summary>
        private readonly bool isSyncedLorvino;

        /// <summary>
        /// None means no step is open. LogCurrentStepFinished writes nothing for None, and
        /// SetCurrentStep refuses to set it.
        /// </summary>
        private SyncStep currentSyncStep;
        /// <summary>
        /// The name last passed to SetCurrentMediaFileStep. It is used to detect a retry of the
        /// same file and to name the file in media failure and cancel entries.
        /// </summary>
        private string currentMediaFileName;

        public SyncLogCoordinator(
            IStructuredLogging structuredLogging,
            IKeyGenerator keyGenerator,
            LorvinoDescriptor lorvinoDescriptor,
            SyncAction syncAction,
            TriggerLogFieldValues triggerFieldValue,
            bool logUploadType)
        {
            this.structuredLogging = structuredLogging;
            this.keyGenerator = keyGenerator;
            this.lorvinoDescriptor = lorvinoDescriptor;
            this.triggerFieldValue = triggerFieldValue;
            this.logUploadType = logUploadType;
         
            Action = syncAction;
            currentSyncStep = SyncStep.None;

            // Generated once per coordinator, so every entry of this run carries the same
            // process_id.
            ProcessId = keyGenerator.GenerateRandomKey(8);
            isSyncedLorvino = lorvinoDescriptor.Oid.IsValid();
        }

        public string ProcessId { get; }
        /// <summary>
        /// This class never changes these counters. They are read only when a DownloadMediaFiles or
        /// UploadMediaFiles step is closed.
        /// </summary>
        public int MediaFilesSyncRetryCount { get; set; }
        public int MediaFilesCount { get; set; }

        public SyncAction Action { get; }

        /// <summary>
        /// True only for the bulk media steps, not for the per-file DownloadMediaFile and
        /// UploadMediaFile steps.
        /// </summary>
        private bool IsMediaFileStep =>
            currentSyncStep == SyncStep.DownloadMediaFiles || currentSyncStep == SyncStep.UploadMediaFiles;

        /// <summary>
        /// Rejects None because None is the "no open step" marker, and accepting it would make
        /// later closes log nothing.
        /// </summary>
        public void SetCurrentStep(SyncStep newCurrentSyncStep)
        {
            if (newCurrentSyncStep == SyncStep.None)
            {
                throw new ArgumentException("Synchronization step cannot be None.");
            }

            // A retry logs the same step again as BeforeRetry and does not close the previous
            // step. Any other change first logs the previous step as Successful, then logs the new
            // step as Started.
            var isRetryingStep = IsRetryingStep(currentSyncStep, newCurrentSyncStep);
            var status = isRetryingStep ? StatusLogFieldValues.BeforeRetry : StatusLogFieldValues.Started;

            if (!isRetryingStep)
            {
                // On the first call the previous step is None, so nothing is logged here. For
                // ParseXml to SaveXml, ParseXml is logged Successful and then SaveXml Started.
                LogCurrentStepFinished(StatusLogFieldValues.Successful);
            }

            structuredLogging
                .CreateLogEntryForSyncStep(newCurrentSyncStep, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, status, ProcessId, logUploadType, isSyncedLorvino);

            // Updated only after logging, so the close above still sees the previous step.
            currentSyncStep = newCurrentSyncStep;
        }

        /// <summary>
        /// For example, SaveXml followed by DownloadXml counts as a retry, so DownloadXml is logged
        /// BeforeRetry and SaveXml is never closed. DownloadXml followed by ParseXml is not a
        /// retry.
        /// </summary>
        private bool IsRetryingStep(SyncStep previousStep, SyncStep nextStep)
        {
            if (previousStep == nextStep)
            {
                return true;
            }

            // Going back to DownloadXml from any later XML stage is treated as a retry of the
            // whole download.
            if (nextStep == SyncStep.DownloadXml && IsPartOfDownloadStep(previousStep))
            {
                return true;
            }

            return false;
        }

        private bool IsPartOfDownloadStep(SyncStep syncStep) =>
            syncStep == SyncStep.ConvertXml || syncStep == SyncStep.ParseXml || syncStep == SyncStep.SaveXml;

        /// <summary>
        /// Logs only the run-level Started entry. The current step is left as it is.
        /// </summary>
        public void LogSynchronizationStarted()
        {
            structuredLogging
                .CreateLogEntryForSyncAction(Action, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Started, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Closes the open step as Successful, if there is one, before logging the run as
        /// Successful, so the step entry comes first.
        /// </summary>
        public void LogSynchronizationSucceeded()
        {
            LogCurrentStepFinished(StatusLogFieldValues.Successful);

            structuredLogging
                .CreateLogEntryForSyncAction(Action, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Successful, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Does nothing unless a bulk media step is open. The error code comes from the
        /// ErrorInformationAttribute on the matching per-file step, not on the bulk step.
        /// </summary>
        public virtual void LogMediaFileFailed()
        {
            if (!IsMediaFileStep)
            {
                return;
            }
            // Any media step other than UploadMediaFiles, which here can only be
            // DownloadMediaFiles, maps to DownloadMediaFile.
            var mediaStep = currentSyncStep == SyncStep.UploadMediaFiles ? SyncStep.UploadMediaFile : SyncStep.DownloadMediaFile;
            var errorInformation = EnumHelpers.GetAttribute<ErrorInformationAttribute>(mediaStep).ErrorLogFieldValue;

            structuredLogging
                .CreateLogEntryForSyncStep(mediaStep, triggerFieldValue)
                .WithMediaSyncInfo(currentMediaFileName)
                .WithErrorCode(errorInformation)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Same mapping as LogMediaFileFailed, but the entry is logged Cancelled and has no error
        /// code.
        /// </summary>
        public virtual void LogMediaFileCancel()
        {
            if (!IsMediaFileStep)
            {
                return;
            }
            var mediaStep = currentSyncStep == SyncStep.UploadMediaFiles ? SyncStep.UploadMediaFile : SyncStep.DownloadMediaFile;

            structuredLogging
                .CreateLogEntryForSyncStep(mediaStep, triggerFieldValue)
                .WithMediaSyncInfo(currentMediaFileName)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Cancelled, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Entries are written from the inside out: the current file, then the open step, then the
        /// run as a whole.
        /// </summary>
        public void LogSynchronizationCancelled()
        {
            LogMediaFileCancel();
            LogCurrentStepFinished(StatusLogFieldValues.Cancelled);

            structuredLogging
                .CreateLogEntryForSyncAction(Action, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Cancelled, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// The run-level error code is taken from the attribute on the step open at the time of the
        /// failure. The exception details are added only when ex is not null.
        /// </summary>
        public void LogSynchronizationFailed(Exception ex)
        {
            var errorInformation = EnumHelpers.GetAttribute<ErrorInformationAttribute>(currentSyncStep).ErrorLogFieldValue;

            LogMediaFileFailed();
            LogCurrentStepFinished(StatusLogFieldValues.Failed);

            structuredLogging
                .CreateLogEntryForSyncAction(Action, triggerFieldValue)
                .WithErrorCode(errorInformation)
                .WithExceptionInformationIfNotNull(ex)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Unlike LogSynchronizationFailed, this writes no per-file entry and always uses the
        /// ServerChanges error code.
        /// </summary>
        public void LogSynchronizationFailedBecauseOfConflict()
        {
            LogCurrentStepFinished(StatusLogFieldValues.Failed);

            structuredLogging
                .CreateLogEntryForSyncAction(Action, triggerFieldValue)
                .WithErrorCode(ErrorLogFieldValues.ServerChanges)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Leaves currentSyncStep unchanged, so the step stays current after it has been logged as
        /// finished. The bulk media steps also carry the retry and file counters.
        /// </summary>
        public virtual void LogCurrentStepFinished(StatusLogFieldValues status)
        {
            if (currentSyncStep == SyncStep.DownloadMediaFiles || currentSyncStep == SyncStep.UploadMediaFiles)
            {
                structuredLogging
                    .CreateLogEntryForSyncStep(currentSyncStep, triggerFieldValue)
                    .WithMediaRetries(MediaFilesSyncRetryCount, MediaFilesCount)
                    .LogWithSyncFunnelInfo(lorvinoDescriptor, status, ProcessId, logUploadType, isSyncedLorvino);

                return;
            }

            if (currentSyncStep == SyncStep.None)
            {
                return;
            }

            structuredLogging
                .CreateLogEntryForSyncStep(currentSyncStep, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, status, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// A retry is detected by file name alone. Calling this twice with "a.jpg" logs Started and
        /// then BeforeRetry, whatever step is passed. currentSyncStep is not changed.
        /// </summary>
        public void SetCurrentMediaFileStep(SyncStep mediaSyncStep, string fileName, long? fileSize = null)
        {
            var status = fileName == currentMediaFileName ? StatusLogFieldValues.BeforeRetry : StatusLogFieldValues.Started;

            structuredLogging
              .CreateLogEntryForSyncStep(mediaSyncStep, triggerFieldValue)
              .WithMediaSyncInfo(fileName, fileSize)
              .LogWithSyncFunnelInfo(lorvinoDescriptor, status, ProcessId, logUploadType, isSyncedLorvino);

            currentMediaFileName = fileName;
        }

        /// <summary>
        /// Accepts only the per-file steps. currentMediaFileName is kept, so another
        /// SetCurrentMediaFileStep call with the same name would be logged as BeforeRetry.
        /// </summary>
        public void LogMediaSynchronizationSucceeded(SyncStep mediaSyncStep, string fileName, long fileSize)
        {
            if(mediaSyncStep != SyncStep.DownloadMediaFile && mediaSyncStep != SyncStep.UploadMediaFile)
            {
                throw new ArgumentException(
                    $"{nameof(mediaSyncStep)} should be either {nameof(SyncStep)}.{nameof(SyncStep.DownloadMediaFile)} or {nameof(SyncStep)}.{nameof(SyncStep.UploadMediaFile)}");
            }

            structuredLogging
                .CreateLogEntryForSyncStep(mediaSyncStep, triggerFieldValue)
                .WithMediaSyncInfo(fileName, fileSize)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Successful, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Always logged under UploadMediaFile with the UploadNotFound code and the path as the
        /// error message, whatever step is current.
        /// </summary>
        public void LogUploadNonExistingFileSkipped(string filePath)
        {
            structuredLogging
                .CreateLogEntryForSyncStep(SyncStep.UploadMediaFile, triggerFieldValue)
                .WithErrorCode(ErrorLogFieldValues.UploadNotFound)
                .WithErrorMessage(filePath)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// The URL goes into the error message, and the entry is always logged under
        /// DownloadMediaFile as Failed.
        /// </summary>
        public void LogDownloadNonAccessibleFileSkipped(string url, MediaDownloadResult mediaResult)
        {
            // Every result other than NotAccessibleInServer is reported as a read failure.
            var errorCode = mediaResult == MediaDownloadResult.NotAccessibleInServer
                ? ErrorLogFieldValues.DownloadOrAccessFail
                : ErrorLogFieldValues.DownloadReadFail;

            structuredLogging
                .CreateLogEntryForSyncStep(SyncStep.DownloadMediaFile, triggerFieldValue)
                .WithErrorCode(errorCode)
                .WithErrorMessage(url)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }

        /// <summary>
        /// Logs ConvertMedia as Failed with no error code or file details. The current step is not
        /// touched.
        /// </summary>
        public void LogFlvConversionFailed()
        {
            structuredLogging
                .CreateLogEntryForSyncStep(SyncStep.ConvertMedia, triggerFieldValue)
                .LogWithSyncFunnelInfo(lorvinoDescriptor, StatusLogFieldValues.Failed, ProcessId, logUploadType, isSyncedLorvino);
        }
    }
}
