/*
 * Keeps each lid's local media files in step with lists of media URLs and downloads the files that
 * are missing. Each URL is normalized by the subclass's CreateUnifiedMediaUrl, then hashed, with
 * the unified URL's extension appended, to get the file name it is matched on against the files
 * the media store already holds for that lid. CheckMediaAvailability builds the entity states, and
 * when those entities are passed to DeleteUnusedMediaEntities, the ones still Unused are deleted.
 * Downloads get their target path from the media store and go through the binary downloader. They
 * skip URLs the subclass treats as local and mark the entity Existing on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public abstract class MediaManager : IMediaManager
    {
        public const string S3Host = "s3.amazonaws.com";
        public const string StaticLorvinoHost = "cdn-a.example";
        public const string CloudFrontHost = "cdn-b.example";

        private readonly IMediaStore mediaStore;
        private readonly IHashProvider hashProvider;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private readonly IConnectionHealthChecker connectionHealthChecker;

        public MediaManager(
            IMediaStore mediaStore, 
            IHashProvider hashProvider, 
            IBinaryDownloaderService binaryDownloaderService,
            IConnectionHealthChecker connectionHealthChecker)
        {
            this.mediaStore = mediaStore;
            this.hashProvider = hashProvider;
            this.binaryDownloaderService = binaryDownloaderService;
            this.connectionHealthChecker = connectionHealthChecker;
        }

        /// <summary>
        /// Returns one entity per file: stored files not named by any URL stay Unused, stored files
        /// that match a URL become Existing, and URLs with no stored file become NotExisting.
        /// </summary>
        public IList<MediaEntity> CheckMediaAvailability(Lid lid, IEnumerable<string> requiredMediaUrls, IEnumerable<string> optionalMediaUrls = null)
        {
            if (!lid.IsValid())
            {
                throw new ArgumentException("Lid is mandatory!");
            }

            // Keys are stored file names, so a URL matches a stored file only when its
            // hash-plus-extension name is exactly equal.
            var mediaEntities = CreateMediaEntitiesList(lid);

            // Required URLs are processed first, then optional ones; a null optional list is
            // skipped inside AddMediaEntitiesFromUrls.
            AddMediaEntitiesFromUrls(mediaEntities, requiredMediaUrls, true);
            AddMediaEntitiesFromUrls(mediaEntities, optionalMediaUrls, false);

            return mediaEntities.Values.ToList();
        }

        private void AddMediaEntitiesFromUrls(IDictionary<string, MediaEntity> mediaEntities, IEnumerable<string> mediaUrls, bool required)
        {
            if (mediaUrls == null)
            {
                return;
            }

            // Distinct only removes identical URL strings; different URLs that unify to the same
            // file name share one dictionary entry, and the last one processed sets its Url.
            foreach(var mediaUrl in mediaUrls.Distinct())
            {
                var mediaEntity = CreateMediaEntity(mediaUrl);
                // A null entity means CreateUnifiedMediaUrl rejected the URL, so it is dropped
                // without any entry.
                if (mediaEntity != null)
                {
                    mediaEntity.Required = required;
                    MediaEntity existingMediaEntity;
                    if (mediaEntities.TryGetValue(mediaEntity.FileName, out existingMediaEntity))
                    {
                        // The stored entity is updated in place rather than replaced, so its state
                        // changes from Unused to Existing.
                        existingMediaEntity.MediaState = MediaState.Existing;
                        // Entities built from stored files carry only a file name and state, so
                        // the URL details are copied in from the list entry.
                        existingMediaEntity.Url = mediaUrl;
                        existingMediaEntity.UnifiedUrl = mediaEntity.UnifiedUrl;
                        existingMediaEntity.Required = mediaEntity.Required;
                    }
                    else
                    {
                        mediaEntity.MediaState = MediaState.NotExisting;
                        mediaEntities[mediaEntity.FileName] = mediaEntity;
                    }
                }
            }
        }

        public virtual async Task<MediaDownloadResult> DownloadMediaAsync(Lid lid, MediaEntity mediaEntity)
        {
            return await this.DownloadMediaAsync(lid, mediaEntity, CancellationToken.None);
        }

        /// <summary>
        /// tempFolderName is only passed to the media store to choose the target path.
        /// </summary>
        public virtual async Task<MediaDownloadResult> DownloadMediaAsync(Lid lid, MediaEntity mediaEntity, CancellationToken cancellationToken, string tempFolderName = null)
        {
            if (mediaEntity == null)
            {
                throw new ArgumentException("MediaEntity cannot be null!");
            }

            // Local addresses are never fetched; the caller sees NotAccessibleInServer rather than a
            // failure.
            if (this.IsLocalUrl(mediaEntity.Url))
            {
                return MediaDownloadResult.NotAccessibleInServer;
            }

            var filePath = this.mediaStore.GetMediaEntityFilePath(lid, mediaEntity, tempFolderName);
            var result = await this.binaryDownloaderService.DownloadMediaAsync(mediaEntity.Url, filePath, cancellationToken, false);

            // Only a successful result changes the state; on failure the entity keeps whatever
            // state it had.
            if (result.Succeeded())
            {
                mediaEntity.MediaState = MediaState.Existing;
            }

            return result;
        }

        public async Task<bool> DownloadMediaIfNotExistingAsync(Lid lid, MediaEntity mediaEntity)
        {
            if (mediaEntity == null)
            {
                throw new ArgumentException("MediaEntity cannot be null!");
            }

            // The store is checked first, so media already on disk is reported as available
            // without any network call.
            if (this.mediaStore.IsMediaExists(lid, mediaEntity))
            {
                mediaEntity.MediaState = MediaState.Existing;
                return true;
            }
            else
            {
                // This goes through the overload that uses CancellationToken.None, so the download
                // cannot be cancelled from here.
                var result = await this.DownloadMediaAsync(lid, mediaEntity);

                return result.Succeeded();
            }
        }

        public void DeleteUnusedMediaEntities(Lid lid, IEnumerable<MediaEntity> mediaEntities)
        {
            // Both checks throw a bare ArgumentException with no message.
            if ( !lid.IsValid() || (mediaEntities == null) )
            {
                throw new ArgumentException();
            }

            var mediaFileNamesToDelete = this.GetMediaFileNamesToDelete(mediaEntities);
            this.mediaStore.DeleteMediaFiles(lid, mediaFileNamesToDelete);
        }

        public async Task<DownloadMissingMediaResult> DownloadMissingOnlineMediaAsync(Lid lid, string onlineUrl)
        {
            // Missing input returns Unknown rather than Fail.
            if (string.IsNullOrEmpty(onlineUrl))
            {
                return DownloadMissingMediaResult.Unknown;
            }

            // CreateMediaEntity returns null for URLs it cannot unify, and the overload below maps
            // that null to Fail.
            var mediaEntity = this.CreateMediaEntity(onlineUrl);
            var result = await this.DownloadMissingOnlineMediaAsync(lid, mediaEntity);

            return result;
        }

        public virtual async Task<DownloadMissingMediaResult> DownloadMissingOnlineMediaAsync(Lid lid, MediaEntity mediaEntity)
        {
            if (mediaEntity == null)
            {
                return DownloadMissingMediaResult.Fail;
            }

            // Existence is checked before the local-URL and online checks, so cached files succeed
            // even offline or for local URLs.
            if (this.mediaStore.IsMediaExists(lid, mediaEntity))
            {
                return DownloadMissingMediaResult.Success;
            }

            if (IsLocalUrl(mediaEntity.Url))
            {
                return DownloadMissingMediaResult.Fail;
            }

            if (!this.connectionHealthChecker.IsOnline)
            {
                return DownloadMissingMediaResult.Fail;
            }

            // The file is known to be missing here, so the existence check repeated inside
            // DownloadMediaIfNotExistingAsync leads straight to the download.
            var result = await this.DownloadMediaIfNotExistingAsync(lid, mediaEntity);
            return result ? DownloadMissingMediaResult.Success : DownloadMissingMediaResult.Fail;
        }

        public virtual IEnumerable<string> GetMediaFileNamesToDelete(IEnumerable<MediaEntity> mediaEntities)
        {
            // The query is deferred, so it runs when the media store enumerates it, using entity
            // states at that moment.
            return mediaEntities.Where(x => x.MediaState == MediaState.Unused).Select(x => x.FileName);
        }

        /// <summary>
        /// For a unified URL ending in "photo.jpg", the file name is the hash of the whole unified
        /// URL followed by ".jpg". A URL with no extension yields just the hash.
        /// </summary>
        public virtual MediaEntity CreateMediaEntity(string mediaUrl)
        {
            var unifiedUrl = CreateUnifiedMediaUrl(mediaUrl);

            if (unifiedUrl != null)
            {
                var fileNameBase = this.hashProvider.CalculateHash(unifiedUrl);
                // Path.GetExtension returns an empty string when there is no extension, so the
                // name never ends with a stray separator.
                var fileExtension = Path.GetExtension(unifiedUrl) ?? string.Empty;
                var fileName = fileNameBase + fileExtension;

                var mediaEntity = new MediaEntity()
                {
                    UnifiedUrl = unifiedUrl,
                    Url = mediaUrl,
                    FileName = fileName,
                };

                return mediaEntity;
            }

            return null;
        }

        private Dictionary<string, MediaEntity> CreateMediaEntitiesList(Lid lid)
        {
            // ToDictionary throws if the store reports the same file name twice.
            var mediaEntitiesList = this.mediaStore.GetMediaFileNames(lid).Select(mediaFilename =>
                    new MediaEntity
                    {
                        FileName = mediaFilename,
                        MediaState = MediaState.Unused
                    }).ToDictionary(x => x.FileName);

            return mediaEntitiesList;
        }

        /// <summary>
        /// Returning null marks the URL as unusable: no entity is created for it.
        /// </summary>
        public abstract string CreateUnifiedMediaUrl(string url);
        public abstract bool IsLocalUrl(string url);
    }
}
