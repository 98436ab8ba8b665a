/*
 * Image kind of MediaAsset; IsValidMediaAsset accepts it only once OnlineAssetUrl holds
 * non-whitespace text.
 */
namespace JalleRio.Windows.Common.Models
{
    public class ImageMediaAsset : MediaAsset
    {
        public ImageMediaAsset()
            : base(MediaAssetKind.Image)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
