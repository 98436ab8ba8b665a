/*
 * Turns an extracted package in a temporary folder into a stored item. `LoadAndConvertLorvinoXml`
 * and `LoadAndUpdateLorvinoDescriptor` read and then delete the package's XML and descriptor
 * files, giving a converted XML result and a descriptor with a fresh Lid. `FinalizeImport` then
 * renames the assets into `lorvino/Media` and checks for missing media, downloading online items
 * where possible. It writes `<Lid>.xml`, moves the whole `lorvino` folder into the store and
 * registers the descriptor. Font and YouTube thumbnail downloads run last and never fail the
 * import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Common.Interfaces.IO;
namespace NorbeTia.Utils.IO
{
    public class PezStructureImporter : IPezStructureImporter
    {
        protected readonly IUserStoragePathProvider userStoragePathProvider;

        protected readonly IPreferencesDataStorage preferencesDataStorage;

        protected readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;

        protected readonly IFileManager fileManager;

        protected readonly ISerializationHelper serializationHelper;

        protected readonly ILorvinoStore lorvinoStore;

        protected readonly IThumbnailImageCache thumbnailImageCache;

        protected readonly IConnectionHealthChecker connectionHealthChecker;

        protected readonly IPdomServiceProvider pdomServiceProvider;

        protected readonly IFontUpdater fontUpdater;

        protected readonly IMediaManager mediaManager;

        public const string LorvinoMediaLibrary = "Media";

        public PezStructureImporter(IUserStoragePathProvider userStoragePathProvider, IPreferencesDataStorage preferencesDataStorage, ICoreLorvinoXmlProcessor lorvinoXmlProcessor, IFileManager fileManager, ISerializationHelper serializationHelper, ILorvinoStore lorvinoStore, IThumbnailImageCache thumbnailImageCache, IConnectionHealthChecker connectionHealthChecker, IPdomServiceProvider pdomServiceProvider, IFontUpdater fontUpdater, IMediaManager mediaManager)
        {
            this.userStoragePathProvider = userStoragePathProvider;
            this.preferencesDataStorage = preferencesDataStorage;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;
            this.lorvinoStore = lorvinoStore;
            this.thumbnailImageCache = thumbnailImageCache;
            this.connectionHealthChecker = connectionHealthChecker;
            this.pdomServiceProvider = pdomServiceProvider;
            this.fontUpdater = fontUpdater;
            this.mediaManager = mediaManager;
        }

        /// <summary>
        /// Order matters here. Assets must be renamed into `Media` before the missing-media check
        /// looks there. The XML must be written into `rootPath/lorvino` before that folder's
        /// content is moved into the store. Any failing step throws, so no descriptor is registered
        /// for a partial import.
        /// </summary>
        public virtual async Task FinalizeImport(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult, LorvinoDescriptor lorvinoDescriptor, PezStructureImporterSettings settings)
        {
            if (settings.AsNew)
            {
                // Clearing the Oid makes the import a new item, not tied to any existing server
                // copy.
                lorvinoDescriptor.Oid = null;
            }
            this.UpdateAssetsName(rootPath, xmlConvertResult);
            bool hasMissingMedia = await HasMissingMediaInCacheAsync(rootPath, xmlConvertResult, lorvinoDescriptor);
            if (hasMissingMedia && !settings.IgnoreMissingMedia)
            {
                throw new MissingAssetException();
            }
            bool saveSuccess = await SaveLorvinoXml(rootPath, xmlConvertResult.Xml, lorvinoDescriptor);
            if (!saveSuccess)
            {
                throw new Exception();
            }
            if (!MoveFolderToLorvinoStore(rootPath, lorvinoDescriptor))
            {
                throw new Exception();
            }
            await lorvinoStore.AddAndSaveLorvinoDescriptorAsync(lorvinoDescriptor);
            if (settings.CheckForMissingFonts)
            {
                // This does not wait for the font work. `DownloadMissingFontsInBackground` is
                // async void, so it continues on its own after its first await.
                DownloadMissingFontsInBackground(xmlConvertResult.Xml);
            }
            await DownloadYoutubeThumbnailsAsync(xmlConvertResult.Xml, lorvinoDescriptor.Lid);
        }
        /// <summary>
        /// Returns true when media cannot be provided. That happens if online items are missing
        /// while offline, if any online download reports `Fail`, or if any local-URL item is
        /// missing. Missing means the entity has a URL and its `NewFileName` is not in `Media`; the
        /// check ignores case. The LINQ queries are lazy, so `CreateMediaEntity` and `IsLocalUrl`
        /// run again on each enumeration (`Any`, `foreach`).
        /// </summary>
        public virtual async Task<bool> HasMissingMediaInCacheAsync(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult, LorvinoDescriptor lorvinoDescriptor)
        {
            string mediaFolder = Path.Combine(rootPath, "lorvino", "Media");
            IEnumerable<string> filesInMediaFileNames = from t in fileManager.GetFiles(mediaFolder, "*.*")
                                                            select Path.GetFileName(t);
            HashSet<string> filesInMediaSet = new HashSet<string>(filesInMediaFileNames, System.StringComparer.OrdinalIgnoreCase);
            IEnumerable<MediaEntity> missingMedia = from entity in (from missing in xmlConvertResult.MediaEntities where !filesInMediaSet.Contains(missing.NewFileName) && missing.Url != null select mediaManager.CreateMediaEntity(missing.Url)) where entity != null select entity;
            IEnumerable<MediaEntity> localMissing = from entity in missingMedia
                                            where mediaManager.IsLocalUrl(entity.Url)
                                            select entity;
            IEnumerable<MediaEntity> onlineMissing = from entity in missingMedia
                                             where !mediaManager.IsLocalUrl(entity.Url)
                                             select entity;
            if (onlineMissing.Any() && !connectionHealthChecker.IsOnline)
            {
                return true;
            }
            if (onlineMissing.Any())
            {
                bool allowMissing = true;
                // Every missing online item is attempted, even after an earlier one failed.
                // `allowMissing` only records whether all of them succeeded.
                foreach (var missingEntity in onlineMissing)
                {
                    bool downloadSucceeded = (await mediaManager.DownloadMissingOnlineMediaAsync(lorvinoDescriptor.Lid, missingEntity)) != DownloadMissingMediaResult.Fail;
                    allowMissing = allowMissing && downloadSucceeded;
                }
                if (!allowMissing)
                {
                    return true;
                }
            }
            return localMissing.Any();
        }
        /// <summary>
        /// Parses the XML into a PDOM and starts downloading its missing fonts without waiting. It
        /// does nothing when offline or when parsing returns null.
        /// </summary>
        public virtual async void DownloadMissingFontsInBackground(string lorvinoXml)
        {
            if (connectionHealthChecker.IsOnline)
            {
                PdomObject pdom = await pdomServiceProvider.ConvertAndParseXmlAsync(lorvinoXml);
                if (pdom != null)
                {
                    fontUpdater.DownloadMissingFontsAsync(pdom.FontFileNames).Forget();
                }
            }
        }
        /// <summary>
        /// Each YouTube asset's thumbnail is downloaded one after another. Exceptions from a single
        /// download are discarded, so one failure neither stops the rest nor fails the import. It
        /// does nothing when offline or when parsing returns null.
        /// </summary>
        public virtual async Task DownloadYoutubeThumbnailsAsync(string lorvinoXml, Lid lid)
        {
            if (connectionHealthChecker.IsOnline)
            {
                PdomObject pdom = await pdomServiceProvider.ConvertAndParseXmlAsync(lorvinoXml);
                if (pdom != null)
                {
                    foreach (YouTubeVideoMediaAsset mediaAsset in pdom.MediaAssets.OfType<YouTubeVideoMediaAsset>())
                    {
                        MediaEntity thumbnail = mediaManager.CreateMediaEntity(mediaAsset.OnlineThumbnailUrl);
                        try
                        {
                            await mediaManager.DownloadMediaAsync(lid, thumbnail);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns false only if moving the folder content fails. The preview move's result is
        /// ignored, so a missing `preview.png` does not fail the import.
        /// </summary>
        public virtual bool MoveFolderToLorvinoStore(string rootPath, LorvinoDescriptor lorvinoDescriptor)
        {
            string targetPath = userStoragePathProvider.GetLorvinoFilesRootPath(lorvinoDescriptor.Lid);
            if (!fileManager.MoveFolderContent(Path.Combine(rootPath, "lorvino"), targetPath))
            {
                return false;
            }
            string newCachedPreviewThumbnail = thumbnailImageCache.GetNewThumbnailCacheFilePath(lorvinoDescriptor.Lid);
            // `preview.png` is taken out of the stored folder and becomes the cached preview
            // thumbnail for this Lid.
            fileManager.MoveFile(Path.Combine(targetPath, "preview.png"), newCachedPreviewThumbnail);
            return true;
        }
        public virtual async Task<bool> SaveLorvinoXml(string rootPath, string lorvinoXmlContent, LorvinoDescriptor lorvinoDescriptor)
        {
            // The file is named after the descriptor's current Lid. That is the Lid the store's
            // folder path is also derived from.
            return await fileManager.WriteTextFileAsync(Path.Combine(rootPath, "lorvino"), string.Concat(lorvinoDescriptor.Lid, ".xml"), lorvinoXmlContent);
        }
        public virtual ConvertFromPezCompatibleResult LoadAndConvertLorvinoXml(string rootPath)
        {
            // The package's XML is converted in memory and then deleted, so only the converted XML
            // (saved later under the Lid) goes into the store.
            string lorvinoXmlPath = Path.Combine(rootPath, PezConstants.LorvinoXmlPath);
            string lorvinoXml = fileManager.ReadTextFile(lorvinoXmlPath);
            var xmlConvertResult = lorvinoXmlProcessor.ConvertFromPezCompatibleXml(lorvinoXml);
            fileManager.DeleteFile(lorvinoXmlPath);
            return xmlConvertResult;
        }
        public virtual LorvinoDescriptor LoadAndUpdateLorvinoDescriptor(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult, string title, bool keepHashAndVersion = false)
        {
            string lorvinoDescriptorPath = Path.Combine(rootPath, PezConstants.LorvinoDescriptorPath);
            string lorvinoDescriptorContent = fileManager.ReadTextFile(lorvinoDescriptorPath);
            // A missing or empty descriptor file yields a fresh `LorvinoDescriptor`.
            LorvinoDescriptor lorvinoDescriptor = (!string.IsNullOrEmpty(lorvinoDescriptorContent)) ? serializationHelper.Deserialize<LorvinoDescriptor>(lorvinoDescriptorContent, new PezJsonConverter()) : new LorvinoDescriptor();
            // The descriptor always gets a new unique Lid and the current user's account details.
            // When `keepHashAndVersion` is false, the hash from the converted XML is passed in.
            lorvinoDescriptor.UpdateImportedLorvinoDescriptor(lorvinoStore.GenerateNewUniqueLid(), preferencesDataStorage.UserAccount.UserId, preferencesDataStorage.UserAccount.FirstName, preferencesDataStorage.UserAccount.LastName, xmlConvertResult.Hash, title, keepHashAndVersion);
            // Without a descriptor file, the Oid found in the XML is used instead.
            if (string.IsNullOrEmpty(lorvinoDescriptorContent))
            {
                lorvinoDescriptor.Oid = xmlConvertResult.Oid;
            }
            fileManager.DeleteFile(lorvinoDescriptorPath);
            return lorvinoDescriptor;
        }
        /// <summary>
        /// Renames each asset to its new name, falling back to the alternate original name, then
        /// moves the asset folder to lorvino/Media.
        /// </summary>
        public virtual void UpdateAssetsName(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult)
        {
            string assetsFolderPath = Path.Combine(rootPath, PezConstants.AssetsFolderPath);
            foreach (var entity in xmlConvertResult.MediaEntities)
            {
                string originalPath = Path.Combine(assetsFolderPath, entity.OriginalFileName);
                string newPath = Path.Combine(assetsFolderPath, entity.NewFileName);
                // An entity whose new name resolves outside the assets folder, e.g. through `..`
                // segments, is skipped completely.
                if (!IsInsideFolder(assetsFolderPath, newPath))
                {
                    continue;
                }
                // The alternate name is tried only when the original name lies outside the folder
                // or its move fails, and an alternate is given. The alternate must also resolve
                // inside the folder.
                if (!(IsInsideFolder(assetsFolderPath, originalPath) && fileManager.MoveFile(originalPath, newPath)) && !string.IsNullOrEmpty(entity.OriginalFileNameAlternate))
                {
                    string alternatePath = Path.Combine(assetsFolderPath, entity.OriginalFileNameAlternate);
                    if (IsInsideFolder(assetsFolderPath, alternatePath))
                    {
                        fileManager.MoveFile(alternatePath, newPath);
                    }
                }
            }
            fileManager.MoveFolder(assetsFolderPath, Path.Combine(rootPath, "lorvino", "Media"));
        }

        /// <summary>
        /// Both paths are made absolute, which resolves `..`, and the comparison ignores case. The
        /// trailing separator stops a sibling from matching. For example, folder `C:\t\assets`
        /// becomes `C:\t\assets\`: `C:\t\assets2\x` fails, `C:\t\assets\..\x` resolves to `C:\t\x`
        /// and fails, and `C:\t\assets\a.png` passes. The folder path itself returns false.
        /// </summary>
        private static bool IsInsideFolder(string folderPath, string path)
        {
            string fullFolder = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
