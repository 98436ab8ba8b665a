/*
 * Caches preview thumbnails and thumbnail post data per Lid. It returns the latest cached image
 * Uri, refreshes from a URL with or without throttling, saves images and post data, and keeps the
 * latest thumbnail for a copy in a temporary directory.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IThumbnailImageCache
    {
        Uri GetLatestCachedPreviewThumbnail(Lid lid);
        Task<Uri> RefreshPreviewThumbnailAsync(Lid lid, string url);
        Task<Uri> RefreshPreviewThumbnailWithoutThrottlingAsync(Lid lid, string url, CancellationToken cancellationToken);
        Task<Uri> SavePreviewThumbnailAsync(Lid lid, byte[] thumbnail);
        Task<bool> SaveThumbnailsPostDataAsync(Lid lid, byte[] thumbnailsPostData);
        byte[] GetSavedThumbnailsPostData(Lid lid);
        byte[] GetLatestThumbnailAsPostData(Lid lid);
        string GetNewThumbnailCacheFilePath(Lid lid);
        void KeepLatestThumbnailForCopy(Lid lid, ITemporaryDirectory tempDirectoryForNewLorvino);
    }
}
