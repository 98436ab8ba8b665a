/*
 * Builds asset file names for a Style by appending an extension to its Id.
 */
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Utils
{
    public static class StyleExtensions
    {
        public static string GetStyleCssFileName(this Style Style)
        {
            return GetFileNameWithExtension(Style, ".css");
        }

        public static string GetStyleSwfFileName(this Style Style)
        {
            return GetFileNameWithExtension(Style, ".swf");
        }

        private static string GetFileNameWithExtension(Style Style, string extension)
        {
            // A null style yields null instead of throwing; otherwise an Id of "dark" gives
            // "dark.css" or "dark.swf".
            if (Style == null) return null;

            return Style.Id + extension;
        }
    }
}
