/*
 * Base for media assets: the kind is fixed at construction, the online id and URL are settable,
 * and every concrete subclass says whether the URL is required.
 */
namespace JalleRio.Windows.Common.Models
{
    public abstract class MediaAsset
    {
        protected MediaAsset(MediaAssetKind kind)
        {
            Kind = kind;
        }

        public MediaAssetKind Kind { get; }

        public string OnlineAssetId { get; set; }

        public string OnlineAssetUrl { get; set; }

        public abstract bool IsOnlineAssetUrlRequired { get; }
    }
}
