/*
 * Builds a .pez archive for one lorvino from four parts: its serialized descriptor, a preview
 * image, the XML converted by the processor and every media file that XML refers to. Each part is
 * written under the lorvino root, and then the zip is saved to the target path. CreatePezFile is
 * the entry point: it runs TryCreatingPezFile and turns known exceptions into
 * PezFileCreationResult errors, logging the rest and returning a plain failure. The conversion
 * step returns both the XML and the media list, so assets can only be added after the XML has been
 * processed.
 */
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Common.Interfaces.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace NorbeTia.Utils.IO
{
    public class PezFileCreator : IPezFileCreator
    {
        private readonly ISerializationHelper serializationHelper;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly IMediaStore mediaStore;
        private readonly IMediaManager mediaManager;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly IEmbeddedResourceManager embeddedResourceManager;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly IFileManager fileManager;
        private readonly Dictionary<string,string> zipEntryToFilePathMapping;

        public PezFileCreator(ISerializationHelper serializationHelper, ILorvinoStore lorvinoStore, IThumbnailImageCache thumbnailImageCache,
            IMediaStore mediaStore, IMediaManager mediaManager,
            ICoreLorvinoXmlProcessor lorvinoXmlProcessor, ICompressionLibrary compressionLibrary,
            IEmbeddedResourceManager embeddedResourceManager,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper, IFileManager fileManager)
        {
            this.serializationHelper = serializationHelper;
            this.lorvinoStore = lorvinoStore;
            this.thumbnailImageCache = thumbnailImageCache;
            this.mediaStore = mediaStore;
            this.mediaManager = mediaManager;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.compressionLibrary = compressionLibrary;
            this.embeddedResourceManager = embeddedResourceManager;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.fileManager = fileManager;
            this.zipEntryToFilePathMapping = new Dictionary<string, string>();
        }
        /// <summary>
        /// Known failures become typed errors. Access problems give AccessDenied, and a missing
        /// file or the zip library's "Cannot add content" ArgumentException gives
        /// AssetNotFoundInRepo. An IOException classified as out of space gives NoAvailableSpace.
        /// Anything else, including ArgumentExceptions with other messages, is logged and falls
        /// through to the unsuccessful result at the end.
        /// </summary>
        public async Task<PezFileCreationResult> CreatePezFile(LorvinoDescriptor lorvinoDescriptor, string pezFilePath,
            bool ignoreMissingContents)
        {
            try
            {
                // The call is awaited inside the try, so exceptions thrown after its first await
                // are caught here too.
                return await TryCreatingPezFile(lorvinoDescriptor, pezFilePath, ignoreMissingContents);
            }
            catch (UnauthorizedAccessException)
            {
                return new PezFileCreationResult(PezFileCreationError.AccessDenied);
            }
            catch (FileNotFoundException)
            {
                return new PezFileCreationResult(PezFileCreationError.AssetNotFoundInRepo);
            }
            catch (ArgumentException e)
            {
                // This means some assets are missing (we can't tell for sure which at this moment).
                // This is a ZIP exception, so better stop here. If one or more assets are missing,
                // the user will be presented an error, so no need to figure out which one's up in advance.
                if (e.Message.Contains("Cannot add content to zipfile."))
                {
                    return new PezFileCreationResult(PezFileCreationError.AssetNotFoundInRepo);
                }
                diagnosticsLoggingHelper.LogException(e);
            }
            catch (IOException ioException)
            {
                if (ioException.IsNoAvailableSpace())
                {
                    return new PezFileCreationResult(PezFileCreationError.NoAvailableSpace);
                }
                diagnosticsLoggingHelper.LogException(ioException);
            }
            catch (Exception e)
            {
                diagnosticsLoggingHelper.LogException(e);
            }

            return new PezFileCreationResult(false);
        }

        private async Task<PezFileCreationResult> TryCreatingPezFile(LorvinoDescriptor lorvinoDescriptor, string pezFilePath,
            bool ignoreMissingContents)
        {
            // The extension is fixed before anything else, so Save writes to the adjusted path.
            pezFilePath = EnsurePezExtension(pezFilePath);

            // The using block disposes the archive whether the steps succeed or throw. Save is the
            // last step, so a failure in any earlier add leaves this method without reaching it.
            using (var zipFile = compressionLibrary.CreateZipFile(true))
            {
                AddLorvinoDescriptor(zipFile, lorvinoDescriptor);
                AddThumbnail(zipFile, lorvinoDescriptor);
                await AddLorvinoXmlAndAssets(zipFile, lorvinoDescriptor, ignoreMissingContents);
                zipFile.Save(pezFilePath);

                return new PezFileCreationResult(true);
            }
        }

        /// <summary>
        /// The comparison ignores case: "deck" becomes "deck.pez", while "deck.PEZ" is returned
        /// unchanged.
        /// </summary>
        public virtual string EnsurePezExtension(string pezFilePath)
        {
            // If we renamed the file on the save popup, we need to ensure that '.pez' extension is still appended at the end
            // If the file name already ends with the '.pez', we don't append for the second time
            if (!pezFilePath.EndsWith(".pez", StringComparison.OrdinalIgnoreCase))
            {
                return $"{pezFilePath}.pez";
            }
            else
            {
                return pezFilePath;
            }
        }

        public virtual void AddLorvinoDescriptor(IZipFile zipFile, LorvinoDescriptor lorvinoDescriptor)
        {
            // The descriptor is serialized with PezJsonConverter and stored as UTF-8 text at the
            // descriptor path under the lorvino root.
            var descriptorContent = serializationHelper.Serialize(lorvinoDescriptor, new PezJsonConverter());
            zipFile.AddContent(PezConstants.LorvinoDescriptorPath, descriptorContent,
                Encoding.UTF8);
        }

        public virtual void AddThumbnail(IZipFile zipFile, LorvinoDescriptor lorvinoDescriptor)
        {
            // A null result means nothing is cached for this Lid. In that case the embedded
            // default image is stored as bytes instead of referencing a file on disk.
            var thumbnailUrl = thumbnailImageCache.GetLatestCachedPreviewThumbnail(lorvinoDescriptor.Lid);

            if (thumbnailUrl == null)
            {
                var defaultThumbnail = embeddedResourceManager.ReadBinaryResourceFile("Assets.Export.PezDefaultPreview.png");
                zipFile.AddContent(PezConstants.ThumbnailPath, defaultThumbnail);
                return;
            }

            // AddFile receives only the URL's LocalPath, so the cached thumbnail has to be a local
            // file.
            zipFile.AddFile(PezConstants.ThumbnailPath, thumbnailUrl.LocalPath);
        }

        public virtual async Task AddLorvinoXmlAndAssets(IZipFile zipFile, LorvinoDescriptor lorvinoDescriptor,
            bool ignoreMissingContents)
        {
            // Add xml
            var lorvinoXmlContent = await lorvinoStore.GetLorvinoXmlContent(lorvinoDescriptor.Lid);
            // The processor rewrites the stored XML into the form written to the archive and also
            // returns the media entities it references, which drive AddAssets.
            var lorvinoProcessResult = lorvinoXmlProcessor.ConvertToPezCompatibleXml(lorvinoXmlContent);
            zipFile.AddContent(PezConstants.LorvinoXmlPath, lorvinoProcessResult.Xml, Encoding.UTF8);

            // Add assets
            await AddAssets(zipFile, lorvinoDescriptor, lorvinoProcessResult.MediaEntities, ignoreMissingContents);
        }

        public virtual async Task AddAssets(IZipFile zipFile, LorvinoDescriptor lorvinoDescriptor,
            UploadMediaEntity[] mediaEntities, bool ignoreMissingContents)
        {
            // Keys are zip entry paths compared without case, so entities mapping to "abc.jpg" and
            // "ABC.JPG" are stored once.
            var alreadyAdded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var mediaFilePath = mediaStore.GetMediaLibraryPath(lorvinoDescriptor.Lid);
            foreach (var mediaEntity in mediaEntities)
            {
                var assetPath = Path.Combine(mediaFilePath, mediaEntity.FileName);

                // Need to add an extension to the zip entry id to make thumbnailer work with zip archive
                var extension = Path.GetExtension(mediaEntity.FileName);
                // The entry name takes its extension from FileName. FileName "photo.jpg" with
                // ResourceId "abc" gives "abc.jpg", while ResourceId "abc.JPG" already has the
                // same extension and is kept as is.
                var resourceId = string.Equals(extension, Path.GetExtension(mediaEntity.ResourceId),
                    StringComparison.OrdinalIgnoreCase)
                    ? mediaEntity.ResourceId
                    : string.Concat(mediaEntity.ResourceId, extension);
                var zipEntryPath = Path.Combine(PezConstants.AssetsFolderPath, resourceId);

                // The duplicate check runs before the download, so a repeated entity is not
                // fetched again once its file has been added.
                if (alreadyAdded.Contains(zipEntryPath))
                {
                    continue;
                }

                // This call is awaited before the existence check, so the check sees whatever it
                // leaves in the media folder.
                await mediaManager.DownloadMissingOnlineMediaAsync(lorvinoDescriptor.Lid, mediaEntity);

                // If media entry is not missing, add it to the zipFile, otherwise continue or throw (depending on ignoreMissingContents)
                if (!ignoreMissingContents || fileManager.FileExists(assetPath))
                {
                    // This line is reached for every entity when ignoreMissingContents is false,
                    // so a missing file is still handed to the zip, and any FileNotFoundException
                    // or "Cannot add content" error it causes is mapped by CreatePezFile to
                    // AssetNotFoundInRepo. When the flag is true, a missing file is skipped and
                    // not recorded in alreadyAdded, so a later entity with the same entry path is
                    // tried again.
                    zipFile.AddFile(zipEntryPath, assetPath);
                    alreadyAdded.Add(zipEntryPath);
                }
            }
        }
    }
}
