/*
 * Swf kind of MediaAsset; it is valid only with an OnlineAssetUrl.
 */
namespace JalleRio.Windows.Common.Models
{
    public class SwfMediaAsset : MediaAsset
    {
        public SwfMediaAsset()
            : base(MediaAssetKind.Swf)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
