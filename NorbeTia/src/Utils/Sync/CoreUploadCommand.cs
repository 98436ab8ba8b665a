/*
 * Uploads a local Lorvino as a sync command built on the shared UploadCommand base. Steps run in a
 * fixed order through the sync utility and pass data along in State. The local XML is read first,
 * its hash and media list are taken from it, and uploading media rewrites that XML. The XML upload
 * then produces the version that is saved on the descriptor at the end. Whether an online copy
 * exists decides which steps run: the hash check and the editor notification need one, and the
 * remote creation step creates one. A fixed progress percentage is reported after each group of
 * steps.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Interfaces.IO;
using NorbeTia.Interfaces.Lorvino;

namespace NorbeTia.Utils.Sync
{
    public class CoreUploadCommand : UploadCommand<UploadCommandState>
    {
        /// <summary>
        /// Progress points reported after each stage, rising from 5 to 95 in the order the stages
        /// run.
        /// </summary>
        private const double VersionCheckProgressPercentage = 5;
        private const double NotifyOnlineEditorsAboutTheUploadProgressPercentage = 15;
        private const double CheckOnlineMediaAvailabilityProgressPercentage = 25;
        private const double MediaUploadProgressPercentage = 80;
        private const double CreateRemoteLorvinoProgressPercentage = 85;
        private const double XmlUploadProgressPercentage = 90;
        private const double ThumbnailsUploadProgressPercentage = 95;

        private readonly ILorvinoService lorvinoService;
        private readonly ICoreLorvinoStore lorvinoStore;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly IMeetingService meetingService;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly ILorvinoSyncUtility syncUtility;

        public CoreUploadCommand(
            ILorvinoService lorvinoService,
            ICoreLorvinoStore lorvinoStore,
            ILorvinoXmlService lorvinoXmlService,
            IPreviewUploaderService previewUploaderService,
            IMediaUploaderService mediaUploaderService,
            ICoreLorvinoXmlProcessor lorvinoXmlProcessor,
            IMediaManager mediaManager,
            IMediaStore mediaStore,
            ICompressionLibrary compressionLibrary,
            IFileManager fileManager,
            IThumbnailImageCache thumbnailImageCache,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper,
            IStructuredLogging structuredLogging,
            IMeetingService meetingService,
            IFolderStore folderStore,
            IKeyGenerator keyGenerator,
            ILorvinoSyncUtility syncUtility,
            IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover,
            IMediaUploader mediaUploader,
            LorvinoDescriptor lorvinoDescriptor,
            bool forceUpload
        ) : base(
            lorvinoService,
            lorvinoStore,
            lorvinoXmlService,
            previewUploaderService,
            mediaUploaderService,
            mediaManager,
            mediaStore,
            compressionLibrary,
            fileManager,
            thumbnailImageCache,
            structuredLogging,
            folderStore,
            keyGenerator,
            syncUtility,
            unneededRemoteLorvinoRemover,
            mediaUploader,
            lorvinoDescriptor,
            TriggerLogFieldValues.DesktopCoreLorvino,
            false
        )
        {
            this.lorvinoService = lorvinoService;
            this.lorvinoStore = lorvinoStore;
            this.lorvinoXmlService = lorvinoXmlService;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.compressionLibrary = compressionLibrary;
            this.meetingService = meetingService;
            this.syncUtility = syncUtility;
            // When true, the online hash comparison is skipped, so the local XML is uploaded even
            // if the server copy changed.
            ForceUpload = forceUpload;
        }

        public bool ForceUpload { get; }

        /// <summary>
        /// Gives the base class the same media progress points that this command reports after
        /// those steps.
        /// </summary>
        public override double OnlineMediaAvailabilityProgressPercentage => CheckOnlineMediaAvailabilityProgressPercentage;
        public override double LocalMediaUploadProgressPercentage => MediaUploadProgressPercentage;

        /// <summary>
        /// The steps in the order of the progress constants above. A presentation with no Oid has
        /// never been uploaded, so it has no online copy to check or to warn editors of, and one is
        /// created; a forced upload keeps the local version without the hash check.
        /// </summary>
        public override async Task RunSyncProcessAsync()
        {
            // Runs before every other step, because the local XML is what gets hashed, scanned for
            // media and uploaded.
            await syncUtility.RunStepAsync(this, ReadLorvinoXmlAsync);

            // No valid Oid means the Lorvino was never created online. The hash check can also set
            // this flag when the server reports the Lorvino missing, and then notification is
            // skipped and a remote Lorvino is created.
            State.LorvinoNotExist = !LorvinoDescriptor.Oid.IsValid();
            if (!State.LorvinoNotExist && !ForceUpload)
            {
                await syncUtility.RunStepAsync(this, CheckOnlineLorvinoHashAsync);
            }
            // Progress is reported even when the check is skipped, so the reported points stay the
            // same on every path.
            NotifyProgressIfNotCancelledNorPaused(VersionCheckProgressPercentage);

            if (!State.LorvinoNotExist)
            {
                await syncUtility.RunStepAsync(this, NotifyOnlineEditorsAboutTheUploadAsync);
            }
            NotifyProgressIfNotCancelledNorPaused(NotifyOnlineEditorsAboutTheUploadProgressPercentage);

            await syncUtility.RunStepAsync(this, CheckOnlineMediaAvailabilityAsync);
            NotifyProgressIfNotCancelledNorPaused(CheckOnlineMediaAvailabilityProgressPercentage);

            // Media upload is called directly rather than through RunStepAsync, and its returned
            // flag is not used here.
            await UploadMediaFilesAsync();
            NotifyProgressIfNotCancelledNorPaused(MediaUploadProgressPercentage);

            if (State.LorvinoNotExist)
            {
                // The remote Lorvino is created after the media upload and before the XML upload,
                // so the XML upload has a fresh Oid to use.
                await syncUtility.RunStepAsync(this, CreateRemoteLorvinoAsync);
            }
            NotifyProgressIfNotCancelledNorPaused(CreateRemoteLorvinoProgressPercentage);

            await syncUtility.RunStepAsync(this, UploadXmlAsync);
            // Runs after the XML upload so the local copy matches what was sent.
            await syncUtility.RunStepAsync(this, UpdateLocalLorvinoXmlAsync);
            NotifyProgressIfNotCancelledNorPaused(XmlUploadProgressPercentage);

            await syncUtility.RunStepAsync(this, UploadThumbnailsAsync);
            await syncUtility.RunStepAsync(this, AddToFolderAsync);
            NotifyProgressIfNotCancelledNorPaused(ThumbnailsUploadProgressPercentage);

            // Runs last, so the saved version and hash describe content that has been fully
            // uploaded.
            await UpdateLorvinoDescriptorAsync();
        }

        /// <summary>
        /// The schema version comes from the descriptor and the privacy level comes from the
        /// current sync State.
        /// </summary>
        public override UploadCommandRemoteLorvinoCreationArgs GetRemoteLorvinoCreationArgs()
        {
            return new UploadCommandRemoteLorvinoCreationArgs { SchemaVersion = LorvinoDescriptor.SchemaVersion, PrivacyLevel = State.PrivacyLevel };
        }

        /// <summary>
        /// This is the conflict guard. If the uploaded hash is "a1" and the server reports "b2",
        /// the upload fails with UploadFailedBecauseOfConflict. If the server reports "a1" or
        /// "UNKNOWN", the upload proceeds.
        /// </summary>
        public virtual async Task CheckOnlineLorvinoHashAsync()
        {
            LogCoordinator.SetCurrentStep(SyncStep.CheckOnlineLorvinoHash);

            var onlineHashResult = await lorvinoXmlService.GetOnlineLorvinoXmlHashAsync(LorvinoDescriptor.Oid);

            if (onlineHashResult == null)
            {
                // A null service result is treated as an error rather than as a missing Lorvino.
                throw new ArgumentNullException("onlineHashResult", $@"onlineHashResult is null for oid={LorvinoDescriptor.Oid}");
            }

            if (!onlineHashResult.LorvinoExists)
            {
                // A server-side Lorvino that is gone is handled as a new one, so a remote Lorvino
                // is created later in the run.
                State.LorvinoNotExist = true;
                return;
            }

            if (onlineHashResult.Hash != "UNKNOWN" && onlineHashResult.Hash != LorvinoDescriptor.UploadedHash)
            {
                throw new SyncProcessException(SyncResult.UploadFailedBecauseOfConflict);
            }
        }

        public override async Task CreateRemoteLorvinoAsync()
        {
            await base.CreateRemoteLorvinoAsync();

            // The new Oid is copied onto the descriptor and its synced version is reset to 0,
            // because the remote Lorvino has just been created.
            LorvinoDescriptor.Oid = State.Oid;
            LorvinoDescriptor.SyncedVersion = 0;
            LorvinoDescriptor.PrivacyLevel = State.PrivacyLevel;
        }

        public virtual async Task NotifyOnlineEditorsAboutTheUploadAsync()
        {
            // The flag suppresses exactly one notification and is cleared as soon as it is used.
            if (LorvinoDescriptor.LorvinoState.DoNotNotifyOnlineBrowsersAtNextUpload)
            {
                LorvinoDescriptor.LorvinoState.DoNotNotifyOnlineBrowsersAtNextUpload = false;
                return;
            }

            // With coediting on, editors are not notified through the meeting service.
            if (LorvinoDescriptor.LorvinoState.IsCoeditEnabled)
            {
                return;
            }

            LogCoordinator.SetCurrentStep(SyncStep.ConnectToMeetingService);

            var collabPolicyResult = await meetingService.GetCollabPolicy(LorvinoDescriptor.Oid);
            // Without a collab policy there is no one to notify, so the upload fails or reports
            // cancellation.
            if (collabPolicyResult.Content == null)
            {
                throw ThrowsCancelledOrCreateSyncFailedException();
            }

            await meetingService.NotifyOnlineEditorsAboutTheUpload(collabPolicyResult.Content);
        }

        protected override async Task ReadLorvinoXml()
        {
            // Reads by Lid because the Lorvino may not have an Oid yet. The hash is computed from
            // this exact content and is later saved as the uploaded hash.
            State.LorvinoXml = await lorvinoStore.GetLorvinoXmlContent(LorvinoDescriptor.Lid);
            State.LorvinoXmlHash = lorvinoXmlProcessor.GetLorvinoXmlHash(State.LorvinoXml);
            State.MediaEntitiesToUpload = lorvinoXmlProcessor.CollectMediaObjects(State.LorvinoXml);
        }

        public override Task UpdateMediaPropertiesInLorvinoXmlAfterMediaUpload()
        {
            // Rewrites the XML's media references using the entities that were uploaded, and
            // finishes synchronously.
            State.LorvinoXml = lorvinoXmlProcessor.UpdateMediaProperties(State.LorvinoXml, State.UploadedMediaEntities);
            return Task.FromResult(0);
        }

        public virtual async Task UpdateLorvinoDescriptorAsync()
        {
            // Stores the uploaded version and the hash of the XML that was read, which the next
            // hash check compares against the server.
            await lorvinoStore.SaveLorvinoDescriptorAfterUploadAsync(LorvinoDescriptor, State.UploadedLorvinoVersion, State.LorvinoXmlHash);
        }

        public override async Task<bool> UploadMediaFilesAsync()
        {
            var resultPropagatedError = await base.UploadMediaFilesAsync();
            if (!resultPropagatedError)
            {
                // URLs in the XML are normalized only when the base returns false, and the base's
                // result is passed on unchanged.
                State.LorvinoXml = lorvinoXmlProcessor.NormalizeUrlsIfNeeded(State.LorvinoXml);
            }

            return resultPropagatedError;
        }
    }
}
