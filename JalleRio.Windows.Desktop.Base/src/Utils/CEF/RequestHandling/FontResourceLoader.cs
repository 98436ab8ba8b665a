/*
 * Claims font requests that the font loader recognises, or that start with a fixed CDN fonts
 * prefix, and fetches the bytes through the font loader. Both checks appear in IsProcessingRequest
 * and again in ProcessRequestAsync, in the same order, so a URL that matches both takes the
 * normal-font path.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public class FontResourceLoader : BaseResourceLoader, IFontResourceLoader
    {
        private readonly IFontLoader fontLoader;

        public FontResourceLoader(IFontLoader fontLoader)
        {
            this.fontLoader = fontLoader;
        }

        public override bool IsProcessingRequest(CefRequest request)
        {
            string url = request.Url;
            var isNormalFontUrl = fontLoader.IsNormalFontUrl(url);
            // The prefix test ignores case, so an upper-case scheme or host still matches.
            return isNormalFontUrl || url.StartsWith(@"https://cdn-a.lorvino.com/fonts/", System.StringComparison.OrdinalIgnoreCase);
        }

        public async override Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            string url = request.Url;
            if (fontLoader.IsNormalFontUrl(url))
            {
                return await LoadFontByCdnUrl(url);
            }
            if (url.StartsWith(@"https://cdn-a.lorvino.com/fonts/", System.StringComparison.OrdinalIgnoreCase))
            {
                return await LoadFlashUiFont(url);
            }

            // Reached only when neither check matches; the handler then takes the task's null
            // result and leaves its response fields unchanged.
            return null;
        }

        private async Task<CefRequestResponse> LoadFontByCdnUrl(string fontCdnUrl)
        {
            return (await fontLoader.LoadNormalFont(fontCdnUrl)).ToResponse();
        }

        private async Task<CefRequestResponse> LoadFlashUiFont(string fontCdnUrl)
        {
            return (await fontLoader.LoadFlashUiFont(fontCdnUrl)).ToResponse();
        }
    }
}
