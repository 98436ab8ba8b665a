/*
 * YouTube video asset that needs no online asset URL, so IsValidMediaAsset accepts it without one.
 */
namespace JalleRio.Windows.Common.Models
{
    public class YouTubeVideoMediaAsset : VideoMediaAsset
    {
        public YouTubeVideoMediaAsset(string onlineThumbnailUrl)
            : base(MediaAssetKind.YoutubeVideo, onlineThumbnailUrl)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return false; } }
    }
}
