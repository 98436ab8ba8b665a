/*
 * Sound kind of MediaAsset; IsValidMediaAsset needs its OnlineAssetUrl to be set.
 */
namespace JalleRio.Windows.Common.Models
{
    public class SoundMediaAsset : MediaAsset
    {
        public SoundMediaAsset()
            : base(MediaAssetKind.Sound)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
