/*
 * Video asset of kind EmbeddedVideo, built from an online thumbnail URL, that always requires an
 * online asset URL.
 */
namespace JalleRio.Windows.Common.Models
{
    public class EmbeddedVideoMediaAsset : VideoMediaAsset
    {
        public EmbeddedVideoMediaAsset(string onlineThumbnailUrl) : base(MediaAssetKind.EmbeddedVideo, onlineThumbnailUrl)
        {
        }

        public override bool IsOnlineAssetUrlRequired => true;
    }
}
