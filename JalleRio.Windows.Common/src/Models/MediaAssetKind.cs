
/*
 * Media kinds mapped through LorvinoParser to parser strings; both video kinds use a video/
 * prefix. Unkown is 0 and so the default.
 */
namespace JalleRio.Windows.Common.Models
{
    public enum MediaAssetKind
    {
        [LorvinoParser("unknown")]
        Unkown,

        [LorvinoParser("image")]
        Image,

        [LorvinoParser("swf")]
        Swf,

        [LorvinoParser("pdf")]
        Pdf,

        [LorvinoParser("video/youtube")]
        YoutubeVideo,

        [LorvinoParser("video/video")]
        EmbeddedVideo,

        [LorvinoParser("logo")]
        Logo,

        [LorvinoParser("sound")]
        Sound,
    }
}
