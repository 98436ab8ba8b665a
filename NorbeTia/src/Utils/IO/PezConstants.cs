using System.IO;

namespace NorbeTia.Utils.IO
{
    /// <summary>
    /// Layout of a .pez archive: everything sits under the "lorvino" root, with media in its
    /// "repo" subfolder.
    /// </summary>
    public static class PezConstants
    {
        public const string RootFolderName = "lorvino";
        /// <summary>
        /// The path constants are the root folder joined with the name constants below; for example
        /// "lorvino" and "descriptor.json" give "lorvino\descriptor.json". Keep both sets in
        /// step.
        /// </summary>
        public static readonly string LorvinoDescriptorPath = Path.Combine(RootFolderName, "descriptor.json");
        public static readonly string LorvinoXmlPath = Path.Combine(RootFolderName, "content.xml");

        public static readonly string ThumbnailPath = Path.Combine(RootFolderName, "preview.png");
        public static readonly string AssetsFolderPath = Path.Combine(RootFolderName, "repo");

        public const string DescriptorName = "descriptor.json";
        public const string LorvinoXmlName = "content.xml";
        public const string ThumbnailName = "preview.png";
        public const string AssetsFolderName = "repo";
    }
}
