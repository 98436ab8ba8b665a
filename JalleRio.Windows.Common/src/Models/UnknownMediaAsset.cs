/*
 * MediaAsset of kind Unkown; like most kinds, it requires an OnlineAssetUrl to be valid.
 */
namespace JalleRio.Windows.Common.Models
{
    public class UnknownMediaAsset : MediaAsset
    {
        public UnknownMediaAsset()
            : base(MediaAssetKind.Unkown)
        {
        }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
