using JalleRio.Windows.Common.Interfaces.Media;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Thumbnail addresses of video assets: a YouTube video's is its image service's
    /// "vi/{id}/0.jpg", the form the editor's thumbnail requests are read back from
    /// (FlashMediaInserter); an embedded video of another site has none that its address gives.
    /// </summary>
    public class VideoThumbnailUrlProvider : IVideoThumbnailUrlProvider
    {
        public const string YoutubeThumbnailUrlFormat = "https://img.youtube.com/vi/{0}/0.jpg";

        public string GetYoutubeThumbnailUrl(string onlineAssetId) => string.Format(YoutubeThumbnailUrlFormat, onlineAssetId);

        public string GetEmbeddedVideoThumbnailUrl(string onlineAssetUrl) => null;
    }
}
