/*
 * Property bag that pairs three boolean media flags with an AssetInfo array.
 */
namespace JalleRio.Windows.Core.Interfaces.IO
{
    public class PortableLorvinoInfo
    {
        public bool HasVoiceOver { get; set; }
        public bool HasBackgroundSound { get; set; }
        public bool HasVideos { get; set; }
        public AssetInfo[] AssetsInfo { get; set; }
    }
}
