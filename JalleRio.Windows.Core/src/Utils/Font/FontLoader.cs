/*
 * Turns a remote font URL into font file bytes. The public entry points first accept only URLs
 * with known prefixes. Load then takes the file name from the URL and tries the local font store.
 * If nothing is stored, it downloads and saves the font and reads the store again. It falls back
 * to an embedded default font when the name is empty or any step fails.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Utils.Font
{
    /// <summary>
    /// With MEF's NonShared policy, each import gets its own loader, so each instance reads and
    /// holds its own copy of the default font.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FontLoader : IFontLoader
    {
        private const string DefaultFontName = "Arimo-Regular.keg";
        private readonly ILocalResourceManager localResourceManager;
        /// <summary>
        /// The embedded default font is read only the first time a fallback is needed, then reused
        /// by this instance.
        /// </summary>
        private readonly Lazy<byte[]> defaultFontBytes;
        
        public FontLoader(ILocalResourceManager localResourceManager, IEmbeddedResourceManager embeddedResourceManager)
        {
            this.localResourceManager = localResourceManager;

            defaultFontBytes = new Lazy<byte[]>(() =>
            {
                return embeddedResourceManager.ReadBinaryResourceFile(DefaultFontName);
            });
        }

        public bool IsNormalFontUrl(string remoteFontUrl)
        {
            // A case-insensitive prefix match against any entry of RemoteUrls.NormalFontUrls.
            return RemoteUrls.NormalFontUrls.Any(fontUrl => remoteFontUrl.StartsWith(fontUrl, StringComparison.OrdinalIgnoreCase));
        }

        public async Task<byte[]> LoadNormalFont(string remoteFontUrl)
        {
            // Any exception here is swallowed, so the caller gets an empty array rather than the
            // default font.
            try
            {
                if (IsNormalFontUrl(remoteFontUrl))
                    return await Load(remoteFontUrl, FontType.NormalFont);
            }
            catch
            {

            }
            return new byte[0];
        }

        public async Task<byte[]> LoadFlashUiFont(string remoteFontUrl)
        {
            // Only this fixed prefix is accepted; any other URL returns an empty array without
            // touching the local store.
            if (remoteFontUrl.StartsWith("https://cdn.fonts.example/fonts/", StringComparison.OrdinalIgnoreCase))
            {
                return await Load(remoteFontUrl, FontType.FlashUIFont);
            }

            return new byte[0];
        }

        public async virtual Task<byte[]> Load(string remoteFontUrl, FontType fontType)
        {
            try
            {
                var fontName = GetFontNameFromUrl(remoteFontUrl);
                if (string.IsNullOrEmpty(fontName))
                {
                    return defaultFontBytes.Value;
                }

                var result = localResourceManager.LoadFont(fontName, fontType);
                if (!result.IsNullOrEmpty())
                {
                    return result;
                }

                // After a successful download the font is read back from the store, because the
                // download result carries no bytes.
                var downloadResult = await localResourceManager.DownloadAndSaveFontAsync(fontName, fontType, CancellationToken.None);
                if (downloadResult.Succeeded())
                {
                    result = localResourceManager.LoadFont(fontName, fontType);
                    if (!result.IsNullOrEmpty())
                    {
                        return result;
                    }
                }

                fontName = null;
            }
            catch
            {
                // when it fails just use the default font
            }

            return defaultFontBytes.Value;
        }

        public virtual string GetFontNameFromUrl(string remoteFontUrl)
        {
            var fontPrefix = RemoteUrls.NormalFontUrls.FirstOrDefault(fontUrl => remoteFontUrl.StartsWith(fontUrl, StringComparison.OrdinalIgnoreCase)) ?? "https://cdn.fonts.example/fonts/";
            var fontName = remoteFontUrl.Substring(fontPrefix.Length);
            var queryIndex = fontName.IndexOf('?');
            // With a strict greater-than test, a '?' at index 0 is kept, so the name "?x" is
            // returned unchanged.
            if (queryIndex > 0)
            {
                fontName = fontName.Substring(0, queryIndex);
            }

            return fontName;
        }
    }
}
