/*
 * Builds one portable player file for a single target platform by running, in order, the steps a
 * derived class returns from GetPortableCreationSteps. Initialize must run first: it creates the
 * shared State, with its temporary directory, which every step reads and which Dispose releases.
 * The steps provided here write the converted XML and ask the native engine for LorvinoInfo, write
 * lorvino.json, copy each referenced asset or font, and add the content folder to a copy of the
 * player template archive. Later steps read the LorvinoInfo stored by the XML step, so that step
 * must come before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    /// <summary>
    /// Derived classes supply ProductName and the step list; every step method is virtual, so a
    /// target-specific class can replace any of them.
    /// </summary>
    public abstract class PortableFileCreator : IPortableFileCreator
    {
        #region Constructor fields

        private readonly IFileManager fileManager;
        private readonly ISevenZipManager sevenZipManager;
        private readonly IMediaManager mediaManager;
        private readonly IMediaStore mediaStore;
        private readonly ISerializationHelper serializationHelper;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly ILocalResourceManager localResourceManager;
        private readonly IThumbnailExtractor thumbnailExtractor;
        private readonly IFontHelper fontHelper;
        private readonly IEnvironmentInfoProvider environmentInfoProvider;
        private readonly IPortableUtility portableUtility;

        #endregion

        public PortableFileCreator(ILocalResourceManager localResourceManager, IFileManager fileManager, ISevenZipManager sevenZipManager, IMediaManager mediaManager, IMediaStore mediaStore, ISerializationHelper serializationHelper, IUserStoragePathProvider userStoragePathProvider, IThumbnailExtractor thumbnailExtractor, IFontHelper fontHelper, IEnvironmentInfoProvider environmentInfoProvider, IPortableUtility portableUtility)
        {
            this.localResourceManager = localResourceManager;
            this.fileManager = fileManager;
            this.sevenZipManager = sevenZipManager;
            this.mediaManager = mediaManager;
            this.mediaStore = mediaStore;
            this.serializationHelper = serializationHelper;
            this.userStoragePathProvider = userStoragePathProvider;
            this.thumbnailExtractor = thumbnailExtractor;
            this.fontHelper = fontHelper;
            this.environmentInfoProvider = environmentInfoProvider;
            this.portableUtility = portableUtility;
        }

        public abstract string ProductName { get; }

        /// <summary>
        /// Null until Initialize runs; carries the creation arguments, working paths and the
        /// LorvinoInfo that steps pass between each other.
        /// </summary>
        public virtual PortableFileCreationState State { get; private set; }

        public void Dispose()
        {
            // Requires Initialize to have run, since State is null before that.
            State.TemporaryDirectory.Dispose();
        }

        public void Initialize(PortableCreationArgs args)
        {
            // Each call replaces State, with a fresh temporary directory from the user storage
            // path provider.
            State = new PortableFileCreationState(args, userStoragePathProvider.GetTemporaryDirectory());
        }

        /// <summary>
        /// Each progressTarget is the cumulative fraction (0 to 1) of the whole job reached when
        /// that step ends, so targets should rise in list order; a step reports its own progress
        /// from 0 to 100.
        /// </summary>
        public abstract List<(double progressTarget, Func<IObserver<double>, Task> creationStep)> GetPortableCreationSteps();

        public async Task CreatePortableFileAsync()
        {
            var creationSteps = GetPortableCreationSteps();
            var lastProgress = 0.0;
            foreach (var step in creationSteps)
            {
                // Maps a step's 0–100 value into its slice of the outer 0–100 scale: with
                // lastProgress 0.15 and progressTarget 0.2, a value of 50 gives 15 + 50 × 0.05 =
                // 17.5.
                var progressObserver = Observer.Create((double value) =>
                    State.CreationArgs.ProgressObserver.OnNext(100 * lastProgress + value * (step.progressTarget - lastProgress)));
                
                await step.creationStep(progressObserver).ConfigureAwait(false);
                // Closes the slice even if the step never reported 100, so the outer observer
                // reaches exactly 100 × progressTarget, e.g. 15 + 100 × 0.05 = 20 for target 0.2.
                progressObserver.OnNext(100);
                // Must be updated after the closing report, because the observer lambda reads
                // lastProgress when it is called, not when it is created.
                lastProgress = step.progressTarget;
            }
        }

        public virtual async Task AddLorvinoXmlAsync(IObserver<double> progress)
        {
            var content = State.ConvertedLorvinoXml;
            var targetXmlPath = State.TargetLorvinoXmlFilePath;
            await fileManager.WriteTextFileWithExceptionsAsync(targetXmlPath, content);

            // Marks the file write as 20 on this step's 0–100 scale; the rest is filled in when
            // the runner reports 100 after the step returns.
            progress.OnNext(20);

            var lorvinoInfo = await portableUtility.GetLorvinoInfoAsync(targetXmlPath);
            // A null result means the native engine rejected the XML. Later steps need
            // LorvinoInfo, so the export stops here.
            if (lorvinoInfo == null)
            {
                throw new PortableFileCreationException(PortableCreationResultKind.ConvertXmlFailed,
                    "Native engine could not process converted lorvino xml.");
            }

            // Stored for later steps: AddLorvinoJsonAsync, AddAssetsAsync and the Windows template
            // choice all read it.
            State.LorvinoInfo = lorvinoInfo;
        }

        /// <summary>
        /// Reads State.LorvinoInfo, so this must run after AddLorvinoXmlAsync.
        /// </summary>
        public virtual async Task AddLorvinoJsonAsync(IObserver<double> progress)
        {
            // PortableFileManager passes the same Guid into the arguments for every target of one
            // call; the two flags are copied from the engine's LorvinoInfo.
            var content = new
            {
                exportingApplication = $"{ProductName} {environmentInfoProvider.AppVersion}",
                exportId = State.CreationArgs.ExportId.ToString(),
                oid = State.CreationArgs.LorvinoDescriptor.Oid,
                lid = State.CreationArgs.LorvinoDescriptor.Lid,
                title = State.CreationArgs.LorvinoDescriptor.Title,
                hasVoiceOver = State.LorvinoInfo.HasVoiceOver,
                hasBackgroundSound = State.LorvinoInfo.HasBackgroundSound
            };

            var jsonContent = serializationHelper.Serialize(content);
            // This step never reports progress, so the runner's closing 100 is its only update.
            var jsonPath = Path.Combine(State.LorvinoDataFolder, "lorvino.json");
            await fileManager.WriteTextFileWithExceptionsAsync(jsonPath, jsonContent);
        }

        public virtual async Task AddAssetsAsync(IObserver<double> progress)
        {
            // Template-folder image copied in place of a missing source for the second group of
            // asset types below.
            var thumbnailFallbackFile = Path.Combine(localResourceManager.PortableTemplatePath(), "thumbnail_fallback.jpg");

            var assets = State.LorvinoInfo.AssetsInfo;

            var assetsCount = assets.Length;

            // An empty asset list skips the loop, leaving progress to the runner's closing 100.
            for (var i = 0; i < assetsCount; i++)
            {
                // Per-asset reports are scaled through NotifyProgress with this asset's index and
                // the total count.
                var assetProgressObserver = Observer.Create<double>(d => progress.NotifyProgress(d, i, assetsCount));
                var assetInfo = assets[i];

                // Three paths: plain copies, copies that fall back to the thumbnail image when the
                // source is missing, and fonts looked up in local resources.
                switch (assetInfo.AssetType)
                {
                    case PortableAssetType.Image:
                    case PortableAssetType.Swf:
                    case PortableAssetType.EmbeddedVideoThumbnail:
                        await CopyAssetAsync(assetInfo, assetProgressObserver);
                        break;

                    case PortableAssetType.Sound:
                    case PortableAssetType.Video:
                    case PortableAssetType.YoutubeVideoThumbnail:
                    case PortableAssetType.VimeoVideoThumbnail:
                        await CopyAssetAsync(assetInfo, assetProgressObserver, thumbnailFallbackFile);
                        break;

                    case PortableAssetType.Font:
                        await CopyFontAsync(assetInfo, assetProgressObserver);
                        break;

                    default:
                        // A new asset type needs its own case; otherwise the whole export stops
                        // and PortableFileManager reports it as Error.
                        throw new NotImplementedException($"{assetInfo.AssetType} is not handled in AddAssetAsync");
                }

                // Closes this asset's share even when its copy was skipped.
                progress.NotifyProgress(100, i, assetsCount);
            }
        }

        public virtual async Task CopyAssetAsync(AssetInfo assetInfo, IObserver<double> progress, string fallbackFilePath = null)
        {
            // A null entity skips the asset without error, whatever IgnoreMissingContents says.
            var mediaEntity = mediaManager.CreateMediaEntity(assetInfo.Url);
            if (mediaEntity == null)
            {
                return;
            }
            // CopyFileAsync tests for this path only after the download attempt below.
            var sourceFontPath = mediaStore.GetMediaEntityFilePath(State.CreationArgs.LorvinoDescriptor.Lid, mediaEntity, null);

            // Try to download online asset if missing
            await mediaManager.DownloadMissingOnlineMediaAsync(State.CreationArgs.LorvinoDescriptor.Lid, mediaEntity);

            await CopyFileAsync(sourceFontPath, assetInfo.Path, progress, fallbackFilePath);
        }

        public virtual async Task CopyFontAsync(AssetInfo fontInfo, IObserver<double> progress)
        {
            // Only the file name of the asset path is used, after fontHelper adjusts its
            // extension; fonts have no fallback, so a missing one throws or is skipped per
            // IgnoreMissingContents.
            var fileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(Path.GetFileName(fontInfo.Path));
            var fontFilePath = localResourceManager.GetFontPath(fileName);

            await CopyFileAsync(fontFilePath, fontInfo.Path, progress);
        }

        public virtual async Task CopyFileAsync(string sourceFilePath, string destinationFilePath, IObserver<double> progress, string fallbackFilePath = null)
        {
            // File not found on disk
            if (!fileManager.FileExists(sourceFilePath))
            {
                // Missing source with no fallback: skip when IgnoreMissingContents is set, else
                // fail with AssetNotFoundInRepo.
                if (fallbackFilePath == null)
                {
                    // ignore assets when we are requested so
                    if (State.CreationArgs.IgnoreMissingContents)
                    {
                        return;
                    }
                    throw new PortableFileCreationException(PortableCreationResultKind.AssetNotFoundInRepo, sourceFilePath);
                }

                // The fallback's own existence is not checked; if it is absent, the copy below
                // fails and the catch decides.
                sourceFilePath = fallbackFilePath;
            }

            // Any other copy failure becomes MissingContentError or a silent skip. Cancellation
            // surfaces here as OperationCanceledException.
            try
            {
                await fileManager.CopyFileWithExceptionsAsync(sourceFilePath, destinationFilePath, State.CreationArgs.CancellationToken, progress);
            }
            catch (OperationCanceledException)
            {
                // Rethrown unchanged so PortableFileManager reports Canceled rather than a missing
                // asset.
                throw;
            }
            catch
            {
                // ignore assets when we are requested so
                if (State.CreationArgs.IgnoreMissingContents)
                {
                    return;
                }
                // The reported path is the one actually copied, which is the fallback when it
                // replaced the source.
                throw new PortableFileCreationException(PortableCreationResultKind.AssetNotFoundInRepo, sourceFilePath);
            }
        }

        public virtual async Task CreateArchiveAsync(IObserver<double> progress)
        {
            // For Windows the template choice reads LorvinoInfo, so this step needs
            // AddLorvinoXmlAsync to have run.
            var archivePaths = GetPortablePlayerTemplatePath();
            var archiveName = Path.GetFileName(archivePaths);
            // Working on a copy inside the temporary directory leaves the template itself
            // unchanged, and the copy goes with the directory that Dispose releases.
            var tempArchivePath = Path.Combine(State.TemporaryDirectory.Path, archiveName);

            // Copy archive template in the temp folder
            await fileManager.CopyFileWithExceptionsAsync(archivePaths, tempArchivePath, State.CreationArgs.CancellationToken);

            // Archive type from current target type
            var archiveType = State.CreationArgs.CurrentPortableTargetType == PortableTargetType.Win ? ArchiveType.SevenZip : ArchiveType.Zip;

            // Add Lorvino Content folder to temp archive (This is mandatory for later steps)
            var sevenZipAddResult = await sevenZipManager.AddFilesToArchiveAsync(State.ContentFolder, tempArchivePath, archiveType);
            // A failed add stops the export with the tool's exit code, messages and exception.
            if (!sevenZipAddResult.IsSuccess)
            {
                throw new AddFilesToArchiveException(sevenZipAddResult.ExitCode, sevenZipAddResult.SevenZipErrorMessages,
                    sevenZipAddResult.Exception);
            }

            // Half of this step is done once the content is in the archive.
            progress.OnNext(50);

            // Windows output is a self-extracting file written straight to the destination; any
            // other target gets the archive copied as is.
            if (State.CreationArgs.CurrentPortableTargetType == PortableTargetType.Win)
            {
                // Convert to SfX in case of Windows
                var sfxResult = await sevenZipManager.CreateSfxFromSevenZipAsync(tempArchivePath, State.CreationArgs.DestionationFilePath);
                if (!sfxResult.IsSuccess)
                {
                    throw new SfxCreationFailedException(sfxResult.Exception);
                }
            }
            else
            {
                // Copy archive file to its final destination
                await fileManager.CopyFileWithExceptionsAsync(tempArchivePath, State.CreationArgs.DestionationFilePath, State.CreationArgs.CancellationToken);
            }
        }

        public virtual string GetPortablePlayerTemplatePath()
        {
            var fileName = GetPortablePlayerTemplateRelativePathToResources();
            return Path.Combine(localResourceManager.PortableTemplatePath(), fileName);
        }

        /// <summary>
        /// Returns a path relative to the portable template folder.
        /// </summary>
        public virtual string GetPortablePlayerTemplateRelativePathToResources()
        {
            switch (State.CreationArgs.CurrentPortableTargetType)
            {
                case PortableTargetType.Win:
                    // Any background sound, voice-over or video selects the full Windows template,
                    // otherwise the -without-cef variant; the Mac case never reads LorvinoInfo.
                    if (State.LorvinoInfo.HasBackgroundSound || State.LorvinoInfo.HasVoiceOver || State.LorvinoInfo.HasVideos)
                    {
                        return "win\\pn-windows-portable-x86.7z";
                    }
                    else
                    {
                        return "win\\pn-windows-portable-x86-without-cef.7z";
                    }
                case PortableTargetType.Mac:
                    return "mac\\pn-mac-portable.zip";
                default:
                    // Only Win and Mac have templates; any other value, including both flags
                    // combined, throws.
                    throw new ArgumentOutOfRangeException(nameof(State.CreationArgs.CurrentPortableTargetType), State.CreationArgs.CurrentPortableTargetType, "Portable target type is not supported");
            }
        }

        /// <summary>
        /// If used as a progressTarget, 0.15 ends that step at 15 on the outer 0–100 scale.
        /// </summary>
        protected const double PreProcessingStepProgressValue = 0.15;

        /// <summary>
        /// If used as a progressTarget, 0.2 ends that step at 20 on the outer 0–100 scale.
        /// </summary>
        protected const double ConvertXmlProgressValue = 0.2;
    }
}
