/*
 * Abstract base for video assets that adds a thumbnail URL fixed at construction; subclasses
 * supply the kind.
 */
namespace JalleRio.Windows.Common.Models
{
    public abstract class VideoMediaAsset : MediaAsset
    {
        protected VideoMediaAsset(MediaAssetKind kind, string onlineThumbnailUrl)
            : base(kind)
        {
            OnlineThumbnailUrl = onlineThumbnailUrl;
        }

        public string OnlineThumbnailUrl { get; }
    }
}
