/*
 * Logo kind of MediaAsset, which needs an OnlineAssetUrl to pass IsValidMediaAsset.
 */
namespace JalleRio.Windows.Common.Models
{
    public class LogoMediaAsset : MediaAsset
    {
        public LogoMediaAsset()
            : base(MediaAssetKind.Logo)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
