/*
 * String constants for portable exports: data directory names, data file names, template archive
 * paths, target file name prefixes and extensions, and media subdirectory names.
 */
namespace JalleRio.Windows.Desktop.Utils.IO
{
    public static class PortableConstants
    {
        /// <summary>
        /// A regular string, so the escaped backslash leaves a single separator between two path
        /// segments.
        /// </summary>
        public const string LorvinoDataDirectoryMac = "Portable Lorvino\\Lorvino.portable-v401";

        public const string LorvinoXml = "lorvino.xml";

        public const string LorvinoJson = "lorvino.json";

        public const string ResourceAssetDirectory = "assets";

        /// <summary>
        /// The Windows templates are verbatim strings under a "win" folder, with and without CEF,
        /// and both use backslash separators.
        /// </summary>
        public const string PortableWinTemplateRelativePath = @"win\pn-windows-portable-x86.7z";

        public const string PortableWinTemplateWithoutCefRelativePath = @"win\pn-windows-portable-x86-without-cef.7z";

        /// <summary>
        /// The Mac template path also uses a Windows backslash separator.
        /// </summary>
        public const string PortableMacTemplateRelativePathToResources = @"mac\pn-mac-portable.zip";

        public const string TempContentDirectory = "temp_contents";

        /// <summary>
        /// The trailing space is part of the name: for "Demo" the target is "Lorvino WIN
        /// Demo.exe".
        /// </summary>
        public const string WinTargetPreFix = "Lorvino WIN ";

        public const string WinTargetExtension = ".exe";

        /// <summary>
        /// Same pattern: for "Demo" the target is "Lorvino MAC Demo.zip".
        /// </summary>
        public const string MacTargetPreFix = "Lorvino MAC ";

        public const string MacTargetExtension = ".zip";

        /// <summary>
        /// The Windows data directory is a single folder name, unlike the two-segment Mac path.
        /// </summary>
        public const string LorvinoDataDirectoryWin = @"contents.portable";

        public const string FontsDirectory = "fonts";

        public const string ImageDirectory = "images";

        public const string SoundDirectory = "sounds";

        public const string SwfDirectory = "swf";

        /// <summary>
        /// Equals SwfDirectory and ImageDirectory joined by a backslash.
        /// </summary>
        public const string SwfThumbnailDirectory = @"swf\images";

        public const string VideoDirectory = "videos";

        public const string ThumbnailFallbackFile = "thumbnail_fallback.jpg";
    }
}
