/*
 * Derives the updater file name from an app cast's download URL by taking the text after its last
 * slash or backslash.
 */
namespace NorbeTia.Models.Update
{
    public static class AppCastExtensions
    {
        public static string GetUpdaterFileName(this AppCast appCast)
        {
            // A null app cast or an empty URL yields null instead of a name.
            if (string.IsNullOrEmpty(appCast?.DownloadUrl))
            {
                return null;
            }

            // With no separator, lastIndex is -1 and the whole URL is returned. For
            // "a/b/Setup.exe", lastIndex is 3, giving Substring(4, 9) = "Setup.exe". A trailing
            // slash yields an empty string.
            var lastIndex = appCast.DownloadUrl.LastIndexOfAny(new[] {'\\', '/'});

            return appCast.DownloadUrl.Substring(lastIndex + 1, appCast.DownloadUrl.Length - lastIndex - 1);
        }
    }
}
