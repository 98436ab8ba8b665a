/*
 * Downloads a font file into a local folder by trying a list of mirror base URLs in order and
 * stopping at the first success. The download itself is delegated to the injected binary
 * downloader, and its result is what the method returns. Non-cancellation exceptions are
 * swallowed, while cancellation still propagates to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using System.IO;

namespace JalleRio.Windows.Services.Services
{
    public class FontDownloaderService : IFontDownloaderService
    {
        private readonly IBinaryDownloaderService binaryDownloaderService;

        public FontDownloaderService(IBinaryDownloaderService binaryDownloaderService)
        {
            this.binaryDownloaderService = binaryDownloaderService;
        }

        public async Task<MediaDownloadResult> DownloadAndSaveFontAsync(
            string fontsFolderPath,
            string fontName,
            CancellationToken cancellationToken)
        {
            // Starts as Failed so an empty argument, an empty mirror list or a swallowed exception
            // all return Failed.
            var downloadResult = MediaDownloadResult.Failed;
            if (string.IsNullOrEmpty(fontName) || string.IsNullOrEmpty(fontsFolderPath))
            {
                return downloadResult;
            }
            try
            {
                // Mirrors are tried in list order. Every attempt targets the same local file path.
                foreach (var url in RemoteUrls.FontDownloadUrls)
                {
                    // The URL is built by plain concatenation, so a base such as ".../fonts/" plus
                    // "Roboto.ttf" gives ".../fonts/Roboto.ttf". The name is not escaped, and a
                    // base without a trailing slash would run into the name.
                    var fileUrl = url + fontName;
                    var filePath = Path.Combine(fontsFolderPath, fontName);
                    downloadResult = await binaryDownloaderService.DownloadMediaAsync(fileUrl, filePath, cancellationToken, false);
                    // Stop at the first mirror that succeeds. Otherwise the variable keeps the
                    // last mirror's failed result.
                    if (downloadResult.Succeeded())
                    {
                        break;
                    }
                }

            }
            catch (System.Exception ex) when (!ex.IsCanceledException())
            {
            }
            // If an exception ends the loop early, the result from the previous attempt, or the
            // initial Failed, is returned.
            return downloadResult;
        }
    }
}
