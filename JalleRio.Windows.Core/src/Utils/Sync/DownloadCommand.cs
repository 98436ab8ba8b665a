/*
 * Performs a first download of one item into a temporary sync folder and then moves it into place.
 * RunSyncProcessAsync drives the steps in a fixed order. They hand data to one another through the
 * shared State object: the XML step fills LorvinoXml and PdomObject, the font and media checks
 * read PdomObject, and the availability check fills MediaEntities, which the media download and
 * the cleanup then use. Progress is reported as a rising percentage after each step. Rollback only
 * deletes the temporary folder.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public class DownloadCommand : SyncCommandBase, IDownloadCommand
    {
        /// <summary>
        /// These are cumulative percentages, reported after each step completes. Media download
        /// fills the span from 30 to 85, which is why ReportDownloadingMediaProgress scales by 55.
        /// </summary>
        private const double XmlDownloadProgressPercentage = 10;
        private const double FontDownloadProgressPercentage = 20;
        private const double MediaAvailabilityProgressPercentage = 30;
        private const double MediaDownloadProgressPercentage = 85;
        protected const double ThumbnailDownloadProgressPercentage = 90;

        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IPdomServiceProvider pdomServiceProvider;
        private readonly IMediaManager mediaManager;
        private readonly ILorvinoSyncUtility syncUtility;
        private readonly IFileManager fileManager;


        public DownloadCommand(ILorvinoXmlService lorvinoXmlService, ILorvinoStore lorvinoStore, 
            IPdomServiceProvider pdomServiceProvider, IMediaManager mediaManager, 
            IStructuredLogging structuredLogging, IKeyGenerator keyGenerator, 
            ILorvinoSyncUtility syncUtility, IFileManager fileManager, LorvinoDescriptor lorvinoDescriptor)
            : base(structuredLogging, keyGenerator, syncUtility, lorvinoDescriptor, SyncAction.Download, TriggerLogFieldValues.FirstDownload, false)
        {
            this.lorvinoXmlService = lorvinoXmlService;
            this.lorvinoStore = lorvinoStore;
            this.pdomServiceProvider = pdomServiceProvider;
            this.mediaManager = mediaManager;
            this.syncUtility = syncUtility;
            this.fileManager = fileManager;

            // State is created once per command and the property has no setter, so every step
            // reads and writes the same instance.
            State = new DownloadCommandState();
        }

       

        #region Properties

        public virtual DownloadCommandState State { get; }

        #endregion

        public override async Task RunSyncProcessAsync()
        {
            NotifyProgressIfNotCancelledNorPaused(0);

            // This step must run first, because it creates the temporary folder that both cleanup
            // and Rollback delete.
            await syncUtility.RunStepAsync(this, InitializeDownloadProcessAsync, false);
            await syncUtility.RunStepAsync(this, DownloadXmlAsync, false);
            NotifyProgressIfNotCancelledNorPaused(XmlDownloadProgressPercentage);

            // This reads State.PdomObject, so it depends on DownloadXmlAsync having parsed the XML
            // successfully.
            await syncUtility.RunStepAsync(syncUtility.DownloadMissingFontsAsync, new FontDownloadArgs(this, State.PdomObject.FontFileNames), false);
            NotifyProgressIfNotCancelledNorPaused(FontDownloadProgressPercentage);

            await CheckMediaAvailabilityAsync();
            NotifyProgressIfNotCancelledNorPaused(MediaAvailabilityProgressPercentage);

            await DownloadAllMediaAsync();
            NotifyProgressIfNotCancelledNorPaused(MediaDownloadProgressPercentage);

            await syncUtility.RunStepAsync(syncUtility.DownloadThumbnailAsync, new ThumbnailDownloadArgs(this), false);
            NotifyProgressIfNotCancelledNorPaused(ThumbnailDownloadProgressPercentage);

            // The files are moved before the descriptor is updated, so the item is marked as
            // downloaded only after its files are in their final folder.
            await syncUtility.RunStepAsync(this, MoveDownloadedFilesToFinalFolderAndCleanup, false);
            
            await UpdateLorvinoDescriptorAsync();

        }

        public override Task Rollback()
        {
            DiscardDownloadProcessFiles();
            // Deleting the folder is synchronous, and Task.Delay(0) simply returns a task that has
            // already completed.
            return Task.Delay(0);
        }

        public virtual async Task DownloadXmlAsync()
        {
            LogCoordinator.SetCurrentStep(SyncStep.DownloadXml);

            State.LorvinoXml = await lorvinoXmlService.DownloadLorvinoXmlWithExceptionsAsync(LorvinoDescriptor.Oid, CancellationToken);
            // A null download is treated as a failure, and the exception built by the base class
            // is thrown here.
            if (State.LorvinoXml == null)
                throw ThrowsCancelledOrCreateSyncFailedException();

            // The XML is converted and parsed before it is saved, so XML that cannot be parsed is
            // never stored.
            State.PdomObject = await ConvertAndParseDownloadedXml(State.LorvinoXml.Xml);

            LogCoordinator.SetCurrentStep(SyncStep.SaveXml);

            // The XML is downloaded by Oid but saved under Lid, and the save is tied to this run's
            // ProcessId.
            bool lorvinoXmlSaveResult = await lorvinoStore.SaveLorvinoXmlAsync(LorvinoDescriptor.Lid, State.LorvinoXml.Xml, ProcessId);
            if (!lorvinoXmlSaveResult)
                throw ThrowsCancelledOrCreateSyncFailedException();
        }

        public virtual async Task<PdomObject> ConvertAndParseDownloadedXml(string lorvinoXml)
        {
            LogCoordinator.SetCurrentStep(SyncStep.ConvertXml);

            var convertedXmlResult = await pdomServiceProvider.ConvertXmlAsync(lorvinoXml);
            // No result, a conversion error and an empty converted document all count as failures.
            if(convertedXmlResult == null || convertedXmlResult.IsPdomConversionError || string.IsNullOrEmpty(convertedXmlResult.Xml))
                throw ThrowsCancelledOrCreateSyncFailedException();

            LogCoordinator.SetCurrentStep(SyncStep.ParseXml);

            var pdomObject = await pdomServiceProvider.ParseXmlAsync(convertedXmlResult.Xml);
            if (pdomObject == null)
                throw ThrowsCancelledOrCreateSyncFailedException();
            return pdomObject;
        }

        public virtual async Task CheckMediaAvailabilityAsync()
        {
            var mediaAvailabilityResult = await syncUtility.RunStepAsync(
                syncUtility.CheckMediaAvailabilityAsync,
                new CheckMediaAvailabilityArgs(this, State.PdomObject.MediaAssets), false);
            // The result is kept in State because both DownloadAllMediaAsync and the final cleanup
            // read MediaEntities.
            State.MediaEntities = mediaAvailabilityResult.Result;
        }

        public virtual async Task DownloadAllMediaAsync()
        {
            Action<double> reportDownloadingMediaProgress = ReportDownloadingMediaProgress;
            await syncUtility.DownloadAllMediaAsync(this, State.MediaEntities, reportDownloadingMediaProgress, true);
        }

        public virtual Task InitializeDownloadProcessAsync()
        {
            LogCoordinator.SetCurrentStep(SyncStep.CreateTempFolder);

            State.TemporaryDownloadFolder = lorvinoStore.CreateSyncFolder(LorvinoDescriptor.Lid, ProcessId);
            return JalleRio.Windows.Common.Utils.TaskExtensions.CompletedTask;
        }

        public virtual void DiscardDownloadProcessFiles()
        {
            fileManager.DeleteFolder(State.TemporaryDownloadFolder, true);
        }

        public virtual async Task UpdateLorvinoDescriptorAsync()
        {
            // Hash and UploadedHash both take the downloaded hash, so the local and uploaded
            // states agree right after the download.
            LorvinoDescriptor.SyncedVersion = State.LorvinoXml.Revision;
            LorvinoDescriptor.Hash = State.LorvinoXml.Hash;
            LorvinoDescriptor.UploadedHash = State.LorvinoXml.Hash;
            LorvinoDescriptor.IsDownloaded = true;

            // The modification time is copied only when the online timestamp exists.
            if (LorvinoDescriptor.LastModifiedAtOnline != null)
                LorvinoDescriptor.UpdateLastModifiedAtFromOnlineIfExist();

            await lorvinoStore.SaveLorvinoDescriptorAsync(LorvinoDescriptor);
        }

        public virtual async Task MoveDownloadedFilesToFinalFolderAndCleanup()
        {
            // Task.Run keeps the synchronous file moves and deletes off the calling thread.
            await Task.Run(() =>
            {
                LogCoordinator.SetCurrentStep(SyncStep.CopyToFinalFolder);

                // If the move fails, the method throws before any media or temporary files are
                // deleted.
                if (!lorvinoStore.MoveSyncFolderToLorvinoFolderRoot(LorvinoDescriptor.Lid, ProcessId))
                    throw ThrowsCancelledOrCreateSyncFailedException();
                // Local media that is not among State.MediaEntities is deleted.
                mediaManager.DeleteUnusedMediaEntities(LorvinoDescriptor.Lid, State.MediaEntities);
                DiscardDownloadProcessFiles();
            });
        }

        private void ReportDownloadingMediaProgress(double progress)
        {
            // If progress is a fraction from 0 to 1, the reported value runs from 30 to 85. For
            // example, 0.5 gives 27.5, and 30 + 27.5 reports 57.5.
            var progressPercentage = 55 * progress;
            NotifyProgressIfNotCancelledNorPaused(MediaAvailabilityProgressPercentage + progressPercentage);
        }
    }
}
