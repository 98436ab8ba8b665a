/*
 * Rejects a null asset, or one whose type requires an online URL that is empty or whitespace; for
 * example, a YouTube asset passes with no URL.
 */
using JetBrains.Annotations;

namespace JalleRio.Windows.Common.Models
{
    public static class MediaAssetExtensions
    {
        public static bool IsValidMediaAsset(this MediaAsset asset)
        {
            if (asset == null || (asset.IsOnlineAssetUrlRequired && string.IsNullOrWhiteSpace(asset.OnlineAssetUrl)))
            {
                return false;
            }

            return true;
        }
    }
}
