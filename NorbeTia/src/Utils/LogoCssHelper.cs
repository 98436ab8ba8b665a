using System.Text.RegularExpressions;

namespace NorbeTia.Utils
{
    public static class LogoCssHelper
    {
        /// <summary>
        /// Group 1 captures the value inside url(...) in the first Logo { ... } block that has a
        /// src property.
        /// </summary>
        private const string CssLogoRegex = @"\s*Logo\s*\{[^\}]*\s*src\s*:\s*url\s*\(\s*([^)]+)\s*\)[^\}]*\}";

        public static string GetLogoUrl(string cssContent)
        {
            try
            {
                var logoMatch = Regex.Match(cssContent, CssLogoRegex);
                if (logoMatch.Success && logoMatch.Groups.Count == 2)
                {
                    // Surrounding single or double quotes are removed from the URL.
                    return logoMatch.Groups[1].Value.Trim('\'', '\"');
                }
            }
            catch
            {
                // Regex processing may throw an exception - don't break the program flow as we don't have to care about if there is no logo.
            }

            // Null means no logo was found, including when the input is null or the match throws.
            return null;
        }
    }
}
