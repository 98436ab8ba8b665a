/*
 * String constants for HTTP Content-Type media types; ApplicationJson is the type
 * NetExtensions.ToJsonStringContent sets.
 */
namespace JalleRio.Windows.Common.Utils
{
    public class MimeTypes
    {
        public const string ApplicationJson = "application/json";
        public const string ApplicationJavascript = "application/javascript";
        public const string ApplicationOctetStream = "application/octet-stream";
        public const string ApplicationFlashVideo = "application/x-flash-video";
        public const string ImagePng = "image/png";
        /// <summary>
        /// Both image/jpg and the registered image/jpeg spelling are kept as separate constants, so
        /// each must be checked where either may occur.
        /// </summary>
        public const string ImageJpg = "image/jpg";
        public const string ImageJpeg = "image/jpeg";
        public const string ImageGif = "image/gif";
        public const string TextCss = "text/css";
        public const string TextPlain = "text/plain";
        public const string VideoMp4 = "video/mp4";
    }
}
