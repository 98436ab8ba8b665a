/*
 * Asset record whose AssetType is a field that defaults to Image.
 */
namespace JalleRio.Windows.Core.Interfaces.IO
{
    public class AssetInfo
    {
        public string     Path { get; set; }
        public string     Url { get; set; }
        public PortableAssetType AssetType;
    }
}
