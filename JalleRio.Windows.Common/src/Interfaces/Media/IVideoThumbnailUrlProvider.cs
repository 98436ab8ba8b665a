/*
 * MEF-exported contract that returns thumbnail URLs for YouTube videos by id, or for embedded
 * videos by URL.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.Media
{
    [InheritedExport]
    public interface IVideoThumbnailUrlProvider
    {
        string GetYoutubeThumbnailUrl(string onlineAssetId);

        string GetEmbeddedVideoThumbnailUrl(string onlineAssetUrl);
    }
}
