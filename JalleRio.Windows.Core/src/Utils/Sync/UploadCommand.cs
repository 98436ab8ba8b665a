/*
 * Runs the upload side of syncing one local item: it uploads its media files, XML and thumbnails
 * and creates or updates the online copy. Every piece of per-run data lives in the generic State
 * object, and the step methods read what earlier steps wrote there.
 * CheckOnlineMediaAvailabilityAsync fills OnlineMediaIds, which UploadMediaFilesAsync reads, so it
 * must run first. UploadMediaFilesAsync fills UploadedMediaEntities, which
 * UpdateLocalLorvinoXmlAsync writes into the local XML. CreateRemoteLorvinoAsync sets the Oid used
 * by the XML, thumbnail and folder steps. Each step labels its work on LogCoordinator and turns a
 * failed service result into the exception from ThrowsCancelledOrCreateSyncFailedException;
 * Rollback removes an online copy the run created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.Utils.Lorvino;

namespace JalleRio.Windows.Core.Utils.Sync
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Lorvino;
    using JalleRio.Windows.Core.Models;
    using JalleRio.Windows.Core.Models.Lorvino;
    using JalleRio.Windows.Core.Models.Sync;

    /// <summary>
    /// The state type must derive from UploadCommandState and have a parameterless constructor,
    /// because the constructor creates it with new TUploadCommandState.
    /// </summary>
    public abstract class UploadCommand<TUploadCommandState> :
        SyncCommandBase, IUploadCommand, ISyncCommand
        where TUploadCommandState : UploadCommandState, new()
    {
        /// <summary>
        /// Services injected by the constructor; the step methods below call them to reach the
        /// remote side, local storage and the thumbnail cache.
        /// </summary>
        private readonly ILorvinoService lorvinoService;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IPreviewUploaderService previewUploaderService;
        private readonly IMediaUploaderService mediaUploaderService;
        private readonly IMediaManager mediaManager;
        private readonly IMediaStore mediaStore;
        private readonly IFileManager fileManager;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly IFolderStore folderStore;
        private readonly ILorvinoSyncUtility syncUtility;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover;
        private readonly IMediaUploader mediaUploader;

        /// <summary>
        /// Passes SyncAction.Upload to the base class, so this command always logs and runs as an
        /// upload.
        /// </summary>
        public UploadCommand(ILorvinoService lorvinoService,
                                ILorvinoStore lorvinoStore,
                                ILorvinoXmlService lorvinoXmlService,
                                IPreviewUploaderService previewUploaderService,
                                IMediaUploaderService mediaUploaderService,
                                IMediaManager mediaManager,
                                IMediaStore mediaStore,
                                ICompressionLibrary compressionLibrary,
                                IFileManager fileManager,
                                IThumbnailImageCache thumbnailImageCache,
                                IStructuredLogging structuredLogging,
                                IFolderStore folderStore,
                                IKeyGenerator keyGenerator,
                                ILorvinoSyncUtility syncUtility,
                                IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover,
                                IMediaUploader mediaUploader,
                                LorvinoDescriptor lorvinoDescriptor,
                                TriggerLogFieldValues triggerFieldValue,
                                bool logUploadType)
            : base(structuredLogging, keyGenerator, syncUtility, lorvinoDescriptor, SyncAction.Upload, triggerFieldValue, logUploadType)
        {
            this.lorvinoService = lorvinoService;
            this.lorvinoStore = lorvinoStore;
            this.lorvinoXmlService = lorvinoXmlService;
            this.previewUploaderService = previewUploaderService;
            this.mediaUploaderService = mediaUploaderService;
            this.mediaManager = mediaManager;
            this.mediaStore = mediaStore;
            this.compressionLibrary = compressionLibrary;
            this.fileManager = fileManager;
            this.thumbnailImageCache = thumbnailImageCache;
            this.folderStore = folderStore;
            this.syncUtility = syncUtility;
            this.unneededRemoteLorvinoRemover = unneededRemoteLorvinoRemover;
            this.mediaUploader = mediaUploader;

            // State starts from the descriptor's Oid and privacy level. CreateRemoteLorvinoAsync
            // replaces them when a new online copy is made.
            this.State = new TUploadCommandState
            {
                Oid = lorvinoDescriptor.Oid,
                PrivacyLevel = lorvinoDescriptor.PrivacyLevel
            };
        }

        /// <summary>
        /// Only the constructor assigns the object itself; the steps change its properties and
        /// share it for the whole run.
        /// </summary>
        public virtual TUploadCommandState State { get; private set; }

        /// <summary>
        /// Progress value reported once the availability check is done; per-file upload progress
        /// starts here.
        /// </summary>
        public abstract double OnlineMediaAvailabilityProgressPercentage { get; }

        /// <summary>
        /// Upper bound of the per-file progress range used by UploadMediaFilesAsync.
        /// </summary>
        public abstract double LocalMediaUploadProgressPercentage { get; }

        /// <summary>
        /// Acts only when State.LorvinoNotExist is set. It clears the local link before trying the
        /// delete, so the descriptor stops pointing at the online copy even if the delete fails. A
        /// failed delete hands the Oid to the remover, and a null or invalid Oid skips the remote
        /// call.
        /// </summary>
        public override async Task Rollback()
        {
            if (this.State.LorvinoNotExist)
            {
                var oldOid = this.State.Oid;
                this.ResetLorvinoProperties();

                if (oldOid.IsValid())
                {
                    var lorvinoDeleted = await this.lorvinoService.DeleteRemoteLorvinoAsync(oldOid);

                    if (!lorvinoDeleted)
                    {
                        this.unneededRemoteLorvinoRemover.AddUnneededRemoteLorvino(oldOid);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps State and LorvinoDescriptor in step: both lose the Oid and fall back to Private. A
        /// null SyncedVersion marks the item as never synced.
        /// </summary>
        private void ResetLorvinoProperties()
        {
            this.LorvinoDescriptor.SyncedVersion = null;

            this.State.Oid = null;
            this.LorvinoDescriptor.Oid = this.State.Oid;

            this.State.PrivacyLevel = DesktopPrivacyLevel.Private;
            this.LorvinoDescriptor.PrivacyLevel = this.State.PrivacyLevel;
        }

        /// <summary>
        /// Subclasses decide which of the step methods run and in what order.
        /// </summary>
        public override abstract Task RunSyncProcessAsync();

        /// <summary>
        /// Sets the log step before the subclass's own XML read runs, so any failure is logged
        /// under ReadXmlForUpload.
        /// </summary>
        public virtual async Task ReadLorvinoXmlAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.ReadXmlForUpload);

            await this.ReadLorvinoXml();
        }

        protected abstract Task ReadLorvinoXml();

        /// <summary>
        /// Asks the service only about distinct, non-null resource ids that are not logos. With
        /// none to ask about, it skips the call and stores an empty set, so the next step always
        /// has a set to test. A failed check ends the sync.
        /// </summary>
        public virtual async Task CheckOnlineMediaAvailabilityAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.CheckOnlineMediaAvailability);

            var mediaIds = this.State.MediaEntitiesToUpload
                .Where(x => x.ResourceId != null && x.MediaType != MediaType.Logo)
                .Select(x => x.ResourceId)
                .Distinct()
                .ToList();

            if (mediaIds.Count == 0)
            {
                this.State.OnlineMediaIds = new HashSet<string>();
                return;
            }

            var availabilityResult = await
                this.mediaUploaderService.CheckOnlineMediaAvailabilityAsync(mediaIds, this.CancellationToken);

            if (availabilityResult.IsCheckSucceeded == false)
            {
                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }

            this.State.OnlineMediaIds = availabilityResult.OnlineMediaIds;
        }

        /// <summary>
        /// Returns false when nothing needs uploading. In that case UploadedMediaEntities stays
        /// empty, no MediaListUploaded event is raised and the subclass's XML update is skipped;
        /// otherwise it returns true.
        /// </summary>
        public virtual async Task<bool> UploadMediaFilesAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.UploadMediaFiles);

            await this.WaitUntilEnabledOrCanceledAsync();

            this.State.UploadedMediaEntities = new Dictionary<string, UploadMediaEntity>();

            var mediaEntitiesToUpload = new List<UploadMediaEntity>();

            foreach (var mediaEntity in this.State.MediaEntitiesToUpload)
            {
                // Media the check found online is not uploaded again.
                if (this.State.OnlineMediaIds.Contains(mediaEntity.ResourceId))
                {
                    continue;
                }

                // Don't add Lorvino Original logo image media file to upload list
                if (mediaEntity.MediaType != MediaType.Logo || mediaEntity.ResourceId == null)
                {
                    // A logo that still has no ResourceId is uploaded like any other media; only
                    // logos with a ResourceId are left out.
                    mediaEntitiesToUpload.Add(mediaEntity);
                }
            }

            this.LogCoordinator.MediaFilesCount = mediaEntitiesToUpload.Count;

            if (mediaEntitiesToUpload.Count == 0)
            {
                return false;
            }

            // Stored in State because UploadMediaAsync builds each file path from it.
            this.State.MediaLibraryPath = this.mediaStore.GetMediaLibraryPath(this.LorvinoDescriptor.Lid);

            // Splits the remaining progress range evenly across files. Example: availability 30,
            // upload 90 and 4 files give a step of 15, so the loop reports 30, 45, 60 and 75.
            var mediaUploadProgressPercentageStep =
                (this.LocalMediaUploadProgressPercentage - this.OnlineMediaAvailabilityProgressPercentage ) /
                mediaEntitiesToUpload.Count;

            for (var index = 0; index < mediaEntitiesToUpload.Count; index++)
            {
                var uploadState = new MediaUploadArgs(this, mediaEntitiesToUpload[index]);

                // RunStepAsync returns the retries it used for this file, which are added to the
                // coordinator's running total so the count covers every file.
                var retryCountStore = this.LogCoordinator;
                var oldRetryCount = retryCountStore.MediaFilesSyncRetryCount;

                var newRetryCount = await this.syncUtility.RunStepAsync(this.UploadMediaAsync, uploadState, false);

                retryCountStore.MediaFilesSyncRetryCount = oldRetryCount + newRetryCount;

                this.NotifyProgressIfNotCancelledNorPaused(this.OnlineMediaAvailabilityProgressPercentage +
                                                           mediaUploadProgressPercentageStep * index);
            }

            // Publishes the map of updated entities, keyed by original URL, before the subclass
            // rewrites the XML.
            this.LorvinoDescriptor.LorvinoState.MediaListUploaded.OnNext(this.State.UploadedMediaEntities);


            await this.UpdateMediaPropertiesInLorvinoXmlAfterMediaUpload();

            return true;
        }

        /// <summary>
        /// A missing local file is not an error: it is logged and its entity is made to point at
        /// its own file name, and the upload goes on. A null upload result ends the run: if
        /// cancellation was requested it throws OperationCanceledException, otherwise the
        /// sync-failed exception. A MediaUploadException becomes the same sync-failed exception.
        /// </summary>
        public virtual async Task UploadMediaAsync(MediaUploadArgs uploadState)
        {
            var mediaEntity = uploadState.MediaEntity;

            var mediaFilename = mediaEntity.FileName;
            var mediaFilePath = Path.Combine(this.State.MediaLibraryPath, mediaFilename);

            if (!this.fileManager.FileExists(mediaFilePath))
            {
                this.LogCoordinator.LogUploadNonExistingFileSkipped(mediaFilePath);

                this.UpdateMissingMediaReference(mediaEntity);

                return;
            }

            var uploadFile = new MediaUploadFile
            {
                Path = mediaFilePath,
                Name = mediaFilename,
                Size = this.fileManager.GetFileSize(mediaFilePath),
                IsLogo = mediaEntity.MediaType == MediaType.Logo,
            };

            this.LogCoordinator
                .SetCurrentMediaFileStep(SyncStep.UploadMediaFile, mediaFilename, uploadFile.Size);

            try
            {
                var uploadResult = await this.UploadMediaFileAsync(uploadFile);

                // Catch cancellation during media upload
                if (uploadResult == null)
                {
                    this.CancellationToken.ThrowIfCancellationRequested();

                    throw this.ThrowsCancelledOrCreateSyncFailedException();
                }

                await this.UpdateUploadedMediaReferences(mediaEntity, uploadResult.MediaId, uploadResult.MediaUrl);

                this.LogCoordinator.LogMediaSynchronizationSucceeded(SyncStep.UploadMediaFile, mediaFilename, uploadFile.Size);
            }
            catch (MediaUploadException)
            {
                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }
        }

        /// <summary>
        /// Returns null both when the uploader returns no result and when the result has no
        /// content; UploadMediaAsync treats either as a failure.
        /// </summary>
        public virtual async Task<MediaUploadResult> UploadMediaFileAsync(MediaUploadFile uploadFile)
        {
            var serviceResult =
                await this.mediaUploader.UploadMediaAsync(uploadFile, this.CancellationToken);

            return serviceResult?.Content;
        }

        /// <summary>
        /// Points the entity at its uploaded id and URLs and records it under its old URL, so the
        /// later XML update can map old references to new ones.
        /// </summary>
        public virtual Task UpdateUploadedMediaReferences(UploadMediaEntity mediaEntity, string mediaId, string uploadMediaUrl)
        {
            var originalMediaUrl = mediaEntity.Url;
            var newMediaEntity = this.mediaManager.CreateMediaEntity(uploadMediaUrl);

            mediaEntity.ResourceId = mediaId;
            mediaEntity.Url = newMediaEntity.Url;
            mediaEntity.UnifiedUrl = newMediaEntity.UnifiedUrl;

            State.UploadedMediaEntities[originalMediaUrl] = mediaEntity;

            var mediaLibraryPath = this.mediaStore.GetMediaLibraryPath(LorvinoDescriptor.Lid);
            var mediaSourceFilePath = Path.Combine(mediaLibraryPath, mediaEntity.FileName);
            // Source and destination share the library folder; only the file name comes from the
            // new URL.
            var mediaDestinationFilePath = Path.Combine(mediaLibraryPath, newMediaEntity.FileName);

            // To avoid catastrophic local data lost (one of possibily multiple disk IO errors)
            // we copy the file, then overwrite the original model entity's FileName
            if (this.fileManager.CopyFile(mediaSourceFilePath, mediaDestinationFilePath, true))
            {
                // A failure to update the model's value would render the the local media (not the online though)
                // inaccessible using the current data model
                mediaEntity.FileName = newMediaEntity.FileName;

                // Raised only after a successful copy, so listeners see the entity only once its
                // FileName names a file that exists.
                this.LorvinoDescriptor.LorvinoState.MediaUploaded.OnNext(mediaEntity);
            }


            // Nothing here is asynchronous; the call returns a task that has already completed.
            return Task.Delay(0);
        }

        /// <summary>
        /// Uses the file name as id and as both URLs, and still records the entity under its old
        /// URL so the missing file gets an entry in the map.
        /// </summary>
        public virtual void UpdateMissingMediaReference(UploadMediaEntity mediaEntity)
        {
            var originalMediaUrl = mediaEntity.Url;

            mediaEntity.ResourceId = mediaEntity.FileName;
            mediaEntity.Url = mediaEntity.FileName;
            mediaEntity.UnifiedUrl = mediaEntity.FileName;

            State.UploadedMediaEntities[originalMediaUrl] = mediaEntity;
        }
        
        /// <summary>
        /// Uses the Oid in State, either the descriptor's or one set by CreateRemoteLorvinoAsync,
        /// with the descriptor's hash. An invalid result throws, and a valid one stores the version
        /// the server reports.
        /// </summary>
        public virtual async Task UploadXmlAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.UploadXml);

            var xmlUploadResult = await this.syncUtility.UploadXmlAsync(this.State.LorvinoXml,
                                                                        this.State.Oid,
                                                                        this.LorvinoDescriptor.Hash,
                                                                        this.CancellationToken);

            if (xmlUploadResult.IsValidResult() == false)
            {
                this.CancellationToken.ThrowIfCancellationRequested();

                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }

            this.State.UploadedLorvinoVersion = xmlUploadResult.Content.Version;
        }

        /// <summary>
        /// Writes the online references gathered in UploadedMediaEntities into the stored XML; a
        /// false result from the store ends the sync.
        /// </summary>
        public virtual async Task UpdateLocalLorvinoXmlAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.SaveUploadedXml);

            var lorvinoUpdated = await this.lorvinoStore.UpdateLorvinoXmlWithOnlineReferencesAsync(this.LorvinoDescriptor.Lid, this.State.UploadedMediaEntities);

            if (!lorvinoUpdated)
            {
                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }
        }

        /// <summary>
        /// Saved thumbnails come first, and the latest thumbnail is the fallback. With neither
        /// available the step does nothing and does not fail.
        /// </summary>
        public virtual async Task UploadThumbnailsAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.UploadThumbnails);

            var thumbPixelBuffer = this.thumbnailImageCache.GetSavedThumbnailsPostData(this.LorvinoDescriptor.Lid) ??
                                   this.thumbnailImageCache.GetLatestThumbnailAsPostData(this.LorvinoDescriptor.Lid);

            if (thumbPixelBuffer != null)
            {
                var uploadThumbnailSuccess = 
                    await this.previewUploaderService.UploadAsync(this.State.Oid, thumbPixelBuffer, this.CancellationToken);

                if (uploadThumbnailSuccess == false)
                {
                    this.CancellationToken.ThrowIfCancellationRequested();

                    throw this.ThrowsCancelledOrCreateSyncFailedException();
                }
            }
        }

        /// <summary>
        /// Fails the sync when the folder store reports false; only the store decides whether a
        /// folder is assigned.
        /// </summary>
        public virtual async Task AddToFolderAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.AddToFolder);

            var lorvinoAddedToFolder =
                await this.folderStore.AddLorvinoToFolderIfAssignedAsync(this.State.Oid, this.LorvinoDescriptor.LorvinoState, this.CancellationToken);

            if (lorvinoAddedToFolder == false)
            {
                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }
        }

        public abstract Task UpdateMediaPropertiesInLorvinoXmlAfterMediaUpload();

        /// <summary>
        /// The subclass supplies the schema version and privacy level. A null result ends the sync
        /// before any state changes.
        /// </summary>
        public virtual async Task CreateRemoteLorvinoAsync()
        {
            this.LogCoordinator.SetCurrentStep(SyncStep.CreateRemoteLorvino);

            var lorvinoCreationArgs = this.GetRemoteLorvinoCreationArgs();

            var remoteLorvino = await this.lorvinoService.CreateRemoteLorvinoAsync(lorvinoCreationArgs.SchemaVersion,
                                                                          lorvinoCreationArgs.PrivacyLevel,
                                                                          this.CancellationToken,
                                                                          this.LorvinoDescriptor.Title);
            if (remoteLorvino == null)
            {
                throw this.ThrowsCancelledOrCreateSyncFailedException();
            }

            // From here on State.Oid names an online copy, which Rollback deletes when
            // State.LorvinoNotExist is set.
            this.State.Oid = remoteLorvino.Oid;
            this.State.PrivacyLevel = remoteLorvino.GetPrivacyLevel();

            // Zero marks the new online copy as created but not yet at any uploaded version.
            this.LorvinoDescriptor.SyncedVersion = 0;
            // Becomes null when the server returns no preview URLs.
            this.LorvinoDescriptor.ThumbnailUrl = remoteLorvino.PreviewUrls?.LargerOverview;
        }

        /// <summary>
        /// Called once for each CreateRemoteLorvinoAsync call to get the schema version and privacy
        /// level for the new online copy.
        /// </summary>
        public abstract UploadCommandRemoteLorvinoCreationArgs GetRemoteLorvinoCreationArgs();
    }

}
