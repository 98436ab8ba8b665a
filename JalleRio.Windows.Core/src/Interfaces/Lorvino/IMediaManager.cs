/*
 * Handles media for a Lorvino identified by Lid. It checks which URLs are available, downloads
 * media entities, fetches missing online media, and deletes entities that are no longer used.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IMediaManager
    {
        /// <summary>
        /// optionalMediaUrls defaults to null, so callers may check only the required URLs.
        /// </summary>
        IList<MediaEntity> CheckMediaAvailability(Lid lid, IEnumerable<string> mediaUrls, IEnumerable<string> optionalMediaUrls = null);

        Task<MediaDownloadResult> DownloadMediaAsync(Lid lid, MediaEntity mediaEntity);
        /// <summary>
        /// This overload adds a CancellationToken and an optional temporary folder name, which
        /// defaults to null.
        /// </summary>
        Task<MediaDownloadResult> DownloadMediaAsync(Lid lid, MediaEntity mediaEntity, CancellationToken cancellationToken, string tempFolderName = null);

        /// <summary>
        /// Returns a bool task instead of a MediaDownloadResult.
        /// </summary>
        Task<bool> DownloadMediaIfNotExistingAsync(Lid lid, MediaEntity mediaEntity);

        Task<DownloadMissingMediaResult> DownloadMissingOnlineMediaAsync(Lid lid, string onlineUrl);

        Task<DownloadMissingMediaResult> DownloadMissingOnlineMediaAsync(Lid lid, MediaEntity mediaEntity);

        void DeleteUnusedMediaEntities(Lid lid, IEnumerable<MediaEntity> mediaEntities);

        MediaEntity CreateMediaEntity(string mediaUrl);

        bool IsLocalUrl(string url);
    }
}
