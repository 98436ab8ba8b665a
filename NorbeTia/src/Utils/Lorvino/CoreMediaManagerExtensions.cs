/*
 * Tells whether a URL string points at the local media host, comparing host names
 * case-insensitively and returning false for any string that Uri cannot parse.
 */
using System;

namespace NorbeTia.Utils.Lorvino
{
    public static class CoreMediaManagerExtensions
    {
        public static bool IsLocalMediaUrl(this string url)
        {
            try
            {
                var uri = new Uri(url);
                return uri.Host.Equals(CoreMediaManager.CoreLocalMediaHostName, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
}
