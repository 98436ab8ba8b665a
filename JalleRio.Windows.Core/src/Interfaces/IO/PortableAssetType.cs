/*
 * Asset kinds; Image comes first, so it is the default of AssetInfo.AssetType.
 */
namespace JalleRio.Windows.Core.Interfaces.IO
{
    public enum PortableAssetType
    {
        Image,
        Video,
        EmbeddedVideoThumbnail,
        YoutubeVideoThumbnail,
        VimeoVideoThumbnail,
        Swf,
        Sound,
        Font
    }
}
