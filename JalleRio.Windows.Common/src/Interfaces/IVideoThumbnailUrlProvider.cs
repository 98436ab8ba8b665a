/*
 * Builds thumbnail URLs for YouTube and embedded video assets.
 */
namespace JalleRio.Windows.Common.Interfaces
{
	public interface IVideoThumbnailUrlProvider
	{
		string GetYoutubeThumbnailUrl(string onlineAssetId);
		string GetEmbeddedVideoThumbnailUrl(string onlineAssetUrl);
	}
}
