/*
 * Keeps preview thumbnails for each Lid as files named Thumbnail_{guid}.cache under the user's
 * content folder, downloads or saves new ones, and treats the file with the newest creation time
 * as current. Every lookup of the current thumbnail also deletes the other thumbnail files in that
 * folder, so the folder narrows to one thumbnail file. Downloads run under an async lock and a
 * cancellation coordinator tied to library refresh, and failures are logged and returned as null.
 * The current thumbnail can also be packed as "data=<escaped Base64>" form post data, and a
 * separate Thumbnails.saved file holds raw post data bytes.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <summary>
    /// MEF creates one shared instance, so every importer uses the same lock and coordinator.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ThumbnailImageCache : IThumbnailImageCache
    {
        /// <summary>
        /// Marks the lowest resolution preview URL that GetHighestResolutionPreviewUrl rewrites.
        /// </summary>
        private const string Suffix = "_0_0.png";
        /// <summary>
        /// Filled with a new Guid when saving and with "*" when searching, so the search pattern
        /// matches every cached thumbnail.
        /// </summary>
        private const string PreviewThumbnailFileformat = "Thumbnail_{0}.cache";
        private const string SavedThumbnailFileName = "Thumbnails.saved";

        private readonly IFileManager fileManager;
        private readonly IBinaryDownloaderService binaryDownloadService;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly IAsyncLock asyncLock;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly IStructuredLogging structuredLogging;

        public ThumbnailImageCache(IFileManager fileManager, IBinaryDownloaderService binaryDownloadService, IUserStoragePathProvider userStoragePathProvider, IAsyncLock asyncLock, ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory, IStructuredLogging structuredLogging)
        {
            this.fileManager = fileManager;
            this.binaryDownloadService = binaryDownloadService;
            this.userStoragePathProvider = userStoragePathProvider;
            this.asyncLock = asyncLock;
            this.structuredLogging = structuredLogging;

            // Refreshes started through the two-argument overload end when a library refresh
            // cancellation is raised.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.LibraryRefresh);
        }

        public Uri GetLatestCachedPreviewThumbnail(Lid lid)
        {
            if (!lid.IsValid())
            {
                return null;
            }

            var filePath = GetLatestCachedPreviewThumbnailFilePath(lid);
            if (filePath == null)
            {
                return null;
            }

            return CreateUri(filePath);
        }

        public async Task<Uri> RefreshPreviewThumbnailAsync(Lid lid, string url)
        {
            // If the coordinator cancels the work, the fallback lambda makes the result null
            // instead of throwing.
            return await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(cancellationToken => RefreshPreviewThumbnailAsync(lid, url, cancellationToken), () => (Uri)null);
        }

        public async Task<Uri> RefreshPreviewThumbnailAsync(Lid lid, string url, CancellationToken cancellationToken)
        {
            // Waiting for the lock honours the token. Holding the lock for the whole download
            // means only one refresh runs at a time through this path.
            var lockReleaser = await asyncLock.LockAsync(cancellationToken);
            using (lockReleaser)
            {
                return await RefreshPreviewThumbnailWithoutThrottlingAsync(lid, url, cancellationToken);
            }
        }

        /// <summary>
        /// Skips the lock, and each call downloads to a fresh Guid path, so concurrent calls never
        /// write the same file. Any exception, cancellation included, is caught, logged with its
        /// message, and returned as null. An unsuccessful download result is logged without a
        /// message and also yields null.
        /// </summary>
        public virtual async Task<Uri> RefreshPreviewThumbnailWithoutThrottlingAsync(Lid lid, string url, CancellationToken cancellationToken)
        {
            try
            {
                CreateDownloadLorvinoPreviewsLogEntry().LogWithStatus(StatusLogFieldValues.Started);

                var filePath = GetNewThumbnailCacheFilePath(lid);

                var downloadResult = await binaryDownloadService.DownloadMediaAsync(url, filePath, cancellationToken, false);

                if (downloadResult.Succeeded())
                {
                    CreateDownloadLorvinoPreviewsLogEntry().LogWithStatus(StatusLogFieldValues.Successful);
                    return CreateUri(filePath);
                }

                CreateDownloadLorvinoPreviewsLogEntry().WithErrorCode(ErrorLogFieldValues.DownloadThumbnailFailed).LogWithStatus(StatusLogFieldValues.Failed);
                return null;
            }
            catch (Exception ex)
            {
                CreateDownloadLorvinoPreviewsLogEntry().WithErrorCode(ErrorLogFieldValues.DownloadThumbnailFailed).WithErrorMessage(ex.Message).LogWithStatus(StatusLogFieldValues.Failed);
                return null;
            }
        }

        /// <summary>
        /// A new entry is built for each log call, so the started, successful and failed statuses
        /// are logged as separate events.
        /// </summary>
        private IStructuredLogEntry CreateDownloadLorvinoPreviewsLogEntry()
        {
            return structuredLogging.Create(ActionLogFieldValues.Download, ObjectLogFieldValues.LorvinoPreviews, TriggerLogFieldValues.Machine);
        }

        public async Task<bool> SaveThumbnailsPostDataAsync(Lid lid, byte[] thumbnail)
        {
            // The safe path lookup returns null when no user account is signed in, and that
            // becomes false here.
            var directory = userStoragePathProvider.GetLorvinoFilesRootPathSafe(lid);
            if (directory == null)
            {
                return false;
            }

            fileManager.CreateFolderWithExceptions(directory);
            return await fileManager.WriteFileAsync(directory, SavedThumbnailFileName, thumbnail);
        }

        public byte[] GetSavedThumbnailsPostData(Lid lid)
        {
            var directory = userStoragePathProvider.GetLorvinoFilesRootPath(lid);
            if (directory == null)
            {
                return null;
            }

            // Reads the raw bytes that SaveThumbnailsPostDataAsync wrote to the same per-Lid
            // folder.
            var fileName = Path.Combine(directory, SavedThumbnailFileName);
            return fileManager.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Looking up the latest path also deletes older thumbnails, and an empty or missing file
        /// gives null. The body is data= followed by the escaped Base64 of the file, so characters
        /// such as '+', '/' and '=' become %2B, %2F and %3D.
        /// </summary>
        public byte[] GetLatestThumbnailAsPostData(Lid lid)
        {
            var path = GetLatestCachedPreviewThumbnailFilePath(lid);
            var allBytes = fileManager.ReadAllBytes(path);
            if (allBytes.IsNullOrEmpty())
            {
                return null;
            }

            var postData = new StringBuilder();
            postData.Append(Uri.EscapeDataString("data"));
            postData.Append("=");
            AddEscapedDataStringSafe(postData, Convert.ToBase64String(allBytes));
            return postData.ToString().ToByteArray();
        }

        private void AddEscapedDataStringSafe(StringBuilder builder, string data)
        {
            // Escapes in slices of at most 30000 characters. Each character is escaped on its own,
            // so splitting never changes the output. Example: 65000 characters give
            // numberOfSegments 2, so the slices are 0–29999, 30000–59999 and the remaining 5000.
            // With exactly 60000 characters the last slice is empty.
            const int safeMaxLength = 30000;
            if (data.Length < safeMaxLength)
            {
                builder.Append(Uri.EscapeDataString(data));
                return;
            }

            var numberOfSegments = data.Length / safeMaxLength;
            for (int i = 0; i <= numberOfSegments; i++)
            {
                if (i < numberOfSegments)
                {
                    builder.Append(Uri.EscapeDataString(data.Substring(safeMaxLength * i, safeMaxLength)));
                    continue;
                }

                builder.Append(Uri.EscapeDataString(data.Substring(safeMaxLength * i)));
            }
        }

        /// <summary>
        /// Compares full paths by exact string match, so only the path returned by GetLatest
        /// survives. Without a user account nothing is deleted.
        /// </summary>
        private void DeleteOldThumbnails(Lid lid, string latestFile)
        {
            var directory = userStoragePathProvider.GetLorvinoFilesRootPathSafe(lid);
            if (directory == null)
            {
                return;
            }

            var oldFiles = fileManager.GetFiles(directory, string.Format(PreviewThumbnailFileformat, "*"));
            foreach (var oldFile in oldFiles)
            {
                if (oldFile != latestFile)
                {
                    fileManager.DeleteFile(oldFile);
                }
            }
        }

        /// <summary>
        /// Trims a copied document's temporary folder down to the thumbnail whose name matches this
        /// Lid's current thumbnail, and looking that name up also prunes older thumbnails in the
        /// source folder. A file is kept when its path contains that name, not only on an exact
        /// match.
        /// </summary>
        public void KeepLatestThumbnailForCopy(Lid lid, ITemporaryDirectory tempDirectoryForNewLorvino)
        {
            var latestThumbnailPath = GetLatestCachedPreviewThumbnailFilePath(lid);

            if (string.IsNullOrEmpty(latestThumbnailPath))
            {
                return;
            }
            var latestThumbnailName = Path.GetFileName(latestThumbnailPath);

            if (string.IsNullOrEmpty(latestThumbnailPath))
            {
                return;
            }

            var newFileThumbnails = fileManager.GetFiles(tempDirectoryForNewLorvino.Path, string.Format(PreviewThumbnailFileformat, "*"));
            if (newFileThumbnails == null)
            {
                return;
            }

            newFileThumbnails.Apply(copiedThumbnailPath =>
            {
                if (!copiedThumbnailPath.Contains(latestThumbnailName))
                {
                    fileManager.DeleteFile(copiedThumbnailPath);
                }
            });
        }

        /// <summary>
        /// Writes to a fresh Guid path, so the new file has the newest creation time and is the
        /// latest one on the next lookup. A failed write gives null.
        /// </summary>
        public virtual async Task<Uri> SavePreviewThumbnailAsync(Lid lid, byte[] thumbnail)
        {
            var filePath = GetNewThumbnailCacheFilePath(lid);
            var success = await fileManager.WriteFileAsync(filePath, thumbnail);
            return success ? CreateUri(filePath) : null;
        }

        /// <summary>
        /// Returns null without a user account or when no file reports a creation time. A non-null
        /// result triggers deletion of every other thumbnail file in the folder.
        /// </summary>
        public virtual string GetLatestCachedPreviewThumbnailFilePath(Lid lid)
        {
            var directory = userStoragePathProvider.GetLorvinoFilesRootPathSafe(lid);
            if (directory == null)
            {
                return null;
            }

            var files = fileManager.GetFiles(directory, string.Format(PreviewThumbnailFileformat, "*"));

            var latest = GetLatest(files);
            if (latest != null)
            {
                DeleteOldThumbnails(lid, latest);
            }
            return latest;
        }

        private string GetLatest(System.Collections.Generic.IEnumerable<string> files)
        {
            // Starting at DateTime.MinValue with a strict comparison keeps the first file on ties
            // and skips files whose creation time is unknown. An empty list returns null.
            DateTime? latestFileCreation = DateTime.MinValue;
            string latestFileName = null;
            foreach (var file in files)
            {
                var fileCreationTime = fileManager.GetFileCreationTime(file);
                if (fileCreationTime.HasValue && fileCreationTime.Value > latestFileCreation)
                {
                    latestFileCreation = fileCreationTime;
                    latestFileName = file;
                }
            }
            return latestFileName;
        }

        public virtual string GetNewThumbnailCacheFilePath(Lid lid)
        {
            // Uses the root path without an account check, so it expects a signed-in user. The
            // folder is created before the path is returned.
            var directory = userStoragePathProvider.GetLorvinoFilesRootPath(lid);
            fileManager.CreateFolderWithExceptions(directory);
            var fileName = string.Format(PreviewThumbnailFileformat, Guid.NewGuid());
            return Path.Combine(directory, fileName);
        }

        private Uri CreateUri(string filePath)
        {
            // Prefers an absolute file URI built from the full path. If resolving or parsing
            // throws, the raw path is wrapped as a relative-or-absolute URI instead.
            try
            {
                return new Uri(fileManager.GetFullPathWithExceptions(filePath), UriKind.Absolute);
            }
            catch
            {
                // ignored
            }

            return new Uri(filePath, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Only URLs ending with the suffix change; null, empty and other URLs come back unchanged.
        /// </summary>
        public virtual string GetHighestResolutionPreviewUrl(string thumbnailUrl)
        {
            if (string.IsNullOrEmpty(thumbnailUrl))
            {
                return thumbnailUrl;
            }

            var oldUrl = thumbnailUrl;
            if (!oldUrl.EndsWith(Suffix))
            {
                return thumbnailUrl;
            }
            return GetHighestResolutionPreviewUrl(oldUrl, Suffix);
        }

        private string GetHighestResolutionPreviewUrl(string oldUrl, string suffix)
        {
            return (oldUrl.Substring(0, oldUrl.Length - suffix.Length) + "_3_0.png?fallback_with_redirect=false").Replace("/preview/", "/preview/v2/");
        }
    }
}
