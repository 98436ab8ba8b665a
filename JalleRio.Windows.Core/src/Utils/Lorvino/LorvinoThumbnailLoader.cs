/*
 * Resolves a preview thumbnail URI for a descriptor. A cached thumbnail is returned first. Only
 * when nothing is cached, the item is not currently local and the connection checker reports
 * online does it ask the cache to refresh from the descriptor's ThumbnailUrl.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
	/// <summary>
	/// NonShared makes MEF create a separate instance for each import instead of one shared
	/// instance.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class LorvinoThumbnailLoader : ILorvinoThumbnailLoader
	{
		private readonly IThumbnailImageCache thumbnailImageCache;
		private readonly IConnectionHealthChecker connectionHealthChecker;

		public LorvinoThumbnailLoader(IThumbnailImageCache thumbnailImageCache, IConnectionHealthChecker connectionHealthChecker)
		{
			this.thumbnailImageCache = thumbnailImageCache;
			this.connectionHealthChecker = connectionHealthChecker;
		}

		public async Task<Uri> LoadLorvinoThumbnailAsync(LorvinoDescriptor lorvinoDescriptor)
		{
			var cachedThumbnail = thumbnailImageCache.GetLatestCachedPreviewThumbnail(lorvinoDescriptor.Lid);
			if (cachedThumbnail != null)
				return cachedThumbnail;

			// A null result means no thumbnail is available now, so a local item or an offline
			// state never starts a download.
			if (lorvinoDescriptor.IsCurrentlyLocal() || !connectionHealthChecker.IsOnline)
				return null;

			return await DownloadLorvinoCardImageAsync(lorvinoDescriptor);
		}

		private async Task<Uri> DownloadLorvinoCardImageAsync(LorvinoDescriptor lorvinoDescriptor)
		{
			return await thumbnailImageCache.RefreshPreviewThumbnailAsync(lorvinoDescriptor.Lid, lorvinoDescriptor.ThumbnailUrl);
		}
	}
}
