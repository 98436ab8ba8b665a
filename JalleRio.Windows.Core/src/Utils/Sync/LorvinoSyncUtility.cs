/*
 * Runs the sync steps for one item identified by a Lorvino descriptor: checking which media exist,
 * downloading missing fonts, media files and the preview thumbnail, and uploading compressed XML.
 * Each step marks its step on the command's LogCoordinator. The RunStepAsync overloads wrap a
 * step: they wait until the command is enabled, retry with Polly on exceptions that
 * IsRetryableException accepts, log every failed attempt and report how many retries were made.
 * DownloadAllMediaAsync runs DownloadMediaAsync through this wrapper once per missing entity. Step
 * methods report failure by throwing the exception returned by
 * ThrowsCancelledOrCreateSyncFailedException, so that the retry policy can decide whether to try
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Font;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public class LorvinoSyncUtility : ILorvinoSyncUtility
    {
        /// <summary>
        /// Number of retries after the first attempt, so a step is called at most five times, with
        /// waits of 2, 4, 8 and 16 seconds between attempts.
        /// </summary>
        private const int RetryNumber = 4;

        private readonly IMediaManager mediaManager;
        private readonly IFontUpdater fontUpdater;
        private readonly IMediaStore mediaStore;
        private readonly IFileManager fileManager;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly IStructuredLogging structuredLogging;

        public LorvinoSyncUtility(
            IMediaManager mediaManager,
            IFontUpdater fontUpdater,
            IMediaStore mediaStore,
            IFileManager fileManager,
            IThumbnailImageCache thumbnailImageCache,
            ICompressionLibrary compressionLibrary,
            ILorvinoXmlService lorvinoXmlService,
            IStructuredLogging structuredLogging)
        {
            this.mediaManager = mediaManager;
            this.fontUpdater = fontUpdater;
            this.mediaStore = mediaStore;
            this.fileManager = fileManager;
            this.thumbnailImageCache = thumbnailImageCache;
            this.compressionLibrary = compressionLibrary;
            this.lorvinoXmlService = lorvinoXmlService;
            this.structuredLogging = structuredLogging;
        }

        public async Task DownloadMissingFontsAsync(FontDownloadArgs args)
        {
            args.SyncCommand.LogCoordinator.SetCurrentStep(SyncStep.DownloadFonts);
            var downloadMissingFontsResult = await fontUpdater.DownloadMissingFontsAsync(
                args.FontFileNames,
                args.SyncCommand.CancellationToken).ConfigureAwait(false);

            if (!downloadMissingFontsResult.IsSucceeded)
            {
                // A failed result becomes an exception so that, when this runs through
                // RunStepAsync, the failure can be retried or passed on to the caller.
                throw args.SyncCommand.ThrowsCancelledOrCreateSyncFailedException();
            }
        }

        /// <summary>
        /// Maps each asset to its URL without filtering out nulls; CheckMediaAvailabilityAsync
        /// passes only assets whose OnlineAssetUrl is set.
        /// </summary>
        public virtual IEnumerable<string> GetRequiredMediaUrls(IEnumerable<MediaAsset> mediaAssetsWithOnlineUrl)
        {
            return mediaAssetsWithOnlineUrl
                .Select(m => m.OnlineAssetUrl);
        }

        /// <summary>
        /// Only video assets with a thumbnail URL contribute, and duplicate URLs are kept.
        /// </summary>
        public virtual IEnumerable<string> GetOptionalMediaUrls(IEnumerable<MediaAsset> mediaAssets)
        {
            return mediaAssets
                .OfType<VideoMediaAsset>()
                .Where(videoMediaAsset => videoMediaAsset.OnlineThumbnailUrl != null)
                .Select(m => m.OnlineThumbnailUrl);
        }

        public Task<IList<MediaEntity>> CheckMediaAvailabilityAsync(CheckMediaAvailabilityArgs args)
        {
            args.SyncCommand.LogCoordinator.SetCurrentStep(SyncStep.CheckMediaAvailability);

            // All three sequences are lazy, so the filters run only when mediaManager enumerates
            // them.
            var assetsHavingOnlineUrl = args.MediaAssets.Where(p => p.OnlineAssetUrl != null);

            var requiredMediaUrls = GetRequiredMediaUrls(assetsHavingOnlineUrl);
            var optionalMediaUrls = GetOptionalMediaUrls(args.MediaAssets);

            // The availability check is synchronous; its list is wrapped in an already completed
            // task.
            return Task.FromResult(mediaManager.CheckMediaAvailability(args.SyncCommand.LorvinoDescriptor.Lid, requiredMediaUrls, optionalMediaUrls));
        }

        public async Task DownloadAllMediaAsync(
            ISyncCommand syncCommand,
            IEnumerable<MediaEntity> mediaEntities,
            Action<double> progressHandler,
            bool useTempDir)
        {
            // Materialized so that Count and indexing stay stable during the loop; entities in any
            // state other than NotExisting are skipped.
            var mediaEntitiesToDownload = mediaEntities.Where(x => x.MediaState == MediaState.NotExisting).ToList();
            syncCommand.LogCoordinator.MediaFilesCount = mediaEntitiesToDownload.Count;
            syncCommand.LogCoordinator.SetCurrentStep(SyncStep.DownloadMediaFiles);

            if (mediaEntitiesToDownload.Count > 0)
            {
                for (var i = 0; i < mediaEntitiesToDownload.Count; i++)
                {
                    var mediaDownloadArgs = new MediaDownloadArgs(syncCommand, mediaEntitiesToDownload[i], useTempDir);
                    // A non-required file is downloaded with ignoreFailure, so a retryable failure
                    // that outlasts all retries is logged and the loop continues. A required
                    // file's failure propagates and stops the loop. Cancellation is never
                    // swallowed, because the catch filter rejects it. The retries each file used
                    // are added to the coordinator's running total.
                    syncCommand.LogCoordinator.MediaFilesSyncRetryCount += await RunStepAsync(DownloadMediaAsync, mediaDownloadArgs, ignoreFailure: !mediaDownloadArgs.MediaEntity.Required).ConfigureAwait(false);

                    // Reported after every file, including skipped or ignored ones. For example,
                    // with 3 files the handler receives about 0.33, 0.67 and 1.0. It is never
                    // called when no file is missing.
                    progressHandler((i + 1) / (double)mediaEntitiesToDownload.Count);
                }
            }
        }

        public virtual async Task<ServiceRequestResult<XmlUploadResult>> UploadXmlAsync(string lorvinoXmlContent, Oid remoteOid, string hash, CancellationToken cancellationToken)
        {
            // The XML is zlib-compressed and then base64-encoded before it is uploaded together
            // with the hash.
            var compressedLorvinoXml = compressionLibrary.CompressWithZlibAndConvertToBase64(lorvinoXmlContent);
            return await lorvinoXmlService.UploadLorvinoXmlWithHashAsync(remoteOid, compressedLorvinoXml, hash, cancellationToken)
                .ConfigureAwait(false);
        }

        public virtual async Task DownloadMediaAsync(MediaDownloadArgs args)
        {
            args.SyncCommand.LogCoordinator.SetCurrentMediaFileStep(SyncStep.DownloadMediaFile, args.MediaEntity.FileName);
            // The process id is passed only for temporary-directory downloads; otherwise null is
            // passed.
            var downloadMediaResult = await mediaManager.DownloadMediaAsync(
                    args.SyncCommand.LorvinoDescriptor.Lid,
                    args.MediaEntity,
                    args.SyncCommand.CancellationToken,
                    args.IsDownloadingToTemporaryDirectory ? args.SyncCommand.ProcessId : null)
                .ConfigureAwait(false);

            switch (downloadMediaResult)
            {
                case MediaDownloadResult.Failed:
                    {
                        // Turned into an exception so RunStepAsync can retry it, unless
                        // IsRetryableException rejects it.
                        throw args.SyncCommand.ThrowsCancelledOrCreateSyncFailedException();
                    }
                // Files the server reports as missing or forbidden (404/403) are skipped with a log entry instead
                // of throwing. Because the step then returns normally, it is not retried.
                case MediaDownloadResult.NotFoundInServer:
                case MediaDownloadResult.NotAccessibleInServer:
                    {
                        args.SyncCommand.LogCoordinator.LogDownloadNonAccessibleFileSkipped(args.MediaEntity.Url, downloadMediaResult);
                        return;
                    }
            }

            // The size is only read after a download that was neither cancelled nor skipped. The
            // file path takes the process id only when downloading to the temporary directory.
            var filePath = mediaStore.GetMediaEntityFilePath(args.SyncCommand.LorvinoDescriptor.Lid, args.MediaEntity, args.IsDownloadingToTemporaryDirectory ? args.SyncCommand.ProcessId : null);
            // Reads the size of the path built for the same directory choice as the download, for
            // the success log entry.
            var fileSize = fileManager.GetFileSize(filePath);
            args.SyncCommand.LogCoordinator.LogMediaSynchronizationSucceeded(SyncStep.DownloadMediaFile, args.MediaEntity.FileName, fileSize);
        }

        public async Task DownloadThumbnailAsync(ThumbnailDownloadArgs args)
        {
            args.SyncCommand.LogCoordinator.SetCurrentStep(SyncStep.DownloadThumbnail);

            var uri = await thumbnailImageCache.RefreshPreviewThumbnailWithoutThrottlingAsync(
                    args.LorvinoDescriptor.Lid,
                    args.LorvinoDescriptor.ThumbnailUrl,
                    args.CancellationToken)
                .ConfigureAwait(false);

            if (uri == null)
            {
                // A null URI means the thumbnail refresh failed, which is raised as an exception
                // like the other steps.
                throw args.SyncCommand.ThrowsCancelledOrCreateSyncFailedException();
            }
        }

        /// <summary>
        /// Serves both as the Polly handle predicate and as the catch filter in RunStepAsync.
        /// Cancellation, a full disk and an upload conflict are not retried and are never swallowed
        /// by ignoreFailure. Every other exception, including other IOExceptions, is retried.
        /// </summary>
        private bool IsRetryableException(Exception exception)
        {
            if (exception.IsCanceledException())
            {
                return false;
            }

            if (exception is IOException ioException)
            {
                return !ioException.IsNoAvailableSpace();
            }

            if (exception is SyncProcessException syncProcessException && syncProcessException.Result == SyncResult.UploadFailedBecauseOfConflict)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attempt n waits 2^n seconds, so attempt 1 waits 2s and attempt 4 waits 16s, for 30s in
        /// total across the four retries.
        /// </summary>
        public virtual TimeSpan ExponentialRetryWaitTime(int retryAttempt)
        {
            return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));
        }

        public virtual async Task<SyncStepResult<T>> RunStepAsync<T>(ISyncCommand syncCommand, Func<Task<T>> functionToRun, bool ignoreFailure = false)
        {
            // Waits for the command before the first attempt; the onRetry callback repeats this
            // wait before each retry.
            await syncCommand.WaitUntilEnabledOrCanceledAsync().ConfigureAwait(false);

            var retryCount = 0;
            try
            {
                var result = await Policy
                    .Handle<Exception>(IsRetryableException)
                    .WaitAndRetryAsync(RetryNumber, retryAttempt =>
                    {
                        // Polly numbers retries from 1, so this holds the number of retries
                        // started. It stays 0 when the first attempt succeeds and is 4 if every
                        // attempt fails.
                        retryCount = retryAttempt;
                        return ExponentialRetryWaitTime(retryAttempt);
                    }, (exception, timeSpan) =>
                    {
                        // Logs each attempt that will be retried, then waits for the command
                        // before the backoff delay starts. The final failure is not logged here.
                        LogSyncStepException(syncCommand, exception);
                        return syncCommand.WaitUntilEnabledOrCanceledAsync();
                    })
                    .ExecuteAsync((cancellationToken) => functionToRun(), syncCommand.CancellationToken)
                    .ConfigureAwait(false);
                // Carries the step's value together with the retries it needed.
                return new SyncStepResult<T>(result, retryCount);
            }
            catch (Exception exception) when (ignoreFailure && IsRetryableException(exception))
            {
                LogSyncStepException(syncCommand, exception);
                // A swallowed failure returns a result with no value, only the retry count.
                return new SyncStepResult<T>(retryCount);
            }
        }

        public virtual async Task<int> RunStepAsync(ISyncCommand syncCommand, Func<Task> functionToRun, bool ignoreFailure = false)
        {
            // Same retry flow as the generic overload, for steps without a return value.
            await syncCommand.WaitUntilEnabledOrCanceledAsync().ConfigureAwait(false);

            var retryCount = 0;
            try
            {
                await Policy
                    .Handle<Exception>(IsRetryableException)
                    .WaitAndRetryAsync(RetryNumber, retryAttempt =>
                    {
                        retryCount = retryAttempt;
                        return ExponentialRetryWaitTime(retryAttempt);
                    }, (exception, timeSpan) =>
                    {
                        LogSyncStepException(syncCommand, exception);
                        return syncCommand.WaitUntilEnabledOrCanceledAsync();
                    })
                    .ExecuteAsync((_) => functionToRun(), syncCommand.CancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception exception) when (ignoreFailure && IsRetryableException(exception))
            {
                LogSyncStepException(syncCommand, exception);
            }

            // Returned both on success and when a failure was swallowed; otherwise the exception
            // propagates.
            return retryCount;
        }

        public void LogSyncStepException(ISyncCommand syncCommand, Exception exception)
        {
            // Each entry names the item's Oid and Lid and the sync process id, with ProgramError
            // as the trigger.
            structuredLogging
                .CreateLogEntry(ActionLogFieldValues.AttemptSYNC, ObjectLogFieldValues.AsyncProcess, TriggerLogFieldValues.ProgramError)
                .WithLorvinoIds(syncCommand.LorvinoDescriptor.Oid, syncCommand.LorvinoDescriptor.Lid)
                .WithProcessId(syncCommand.ProcessId)
                .WithExceptionInformationIfNotNull(exception)
                .Log();
        }

        /// <summary>
        /// Binds the args into a closure and takes the command from args.SyncCommand, so step
        /// methods can be passed by method group.
        /// </summary>
        public virtual async Task<SyncStepResult<TResult>> RunStepAsync<TResult, TArgs>(Func<TArgs, Task<TResult>> functionToRun, TArgs args, bool ignoreFailure = false) where TArgs : SyncStepArgs
        {
            return await RunStepAsync(args.SyncCommand, () => functionToRun(args), ignoreFailure)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The overload DownloadAllMediaAsync uses with DownloadMediaAsync; it returns the retry
        /// count.
        /// </summary>
        public virtual async Task<int> RunStepAsync<T>(Func<T, Task> functionToRun, T args, bool ignoreFailure = false) where T : SyncStepArgs
        {
            return await RunStepAsync(args.SyncCommand, () => functionToRun(args), ignoreFailure)
                .ConfigureAwait(false);
        }
    }
}
