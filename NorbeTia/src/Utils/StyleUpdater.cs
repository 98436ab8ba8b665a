/*
 * Makes the current culture's styles available offline. It fetches the style list from the server,
 * or reads the locally stored list when the server reply deserializes to null. For each style it
 * makes sure the CSS, SWF, fonts and logo are stored locally, then writes back only the styles
 * whose checked assets succeeded. DownloadStyleIfNotCached reads the CSS first because the font
 * names and the logo are both derived from that CSS text. One cancellation coordinator, tied to
 * exit and logout, supplies the token passed to the list and CSS downloads and checked between
 * styles. DownloadStyleLogo sets Style.Logo, so saving must follow UpdateStyles for logo mappings
 * to be persisted.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Desktop.Interfaces;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils
{
    public class StyleUpdater : IStyleUpdater
    {
        private const string CssFontFaceRegex = @"\s*@font-face\s*\{[^\}]*\s*src\s*:\s*url\s*\(\s*([^)]+)\s*\)[^\}]*\}";

        private readonly IStyleService styleService;
        private readonly IFileManager fileManager;
        private readonly ISerializationHelper serializationHelper;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private readonly ILocalizationManager localizationManager;
        private readonly ILocalResourceManager localResourceManager;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly IFontUpdater fontUpdater;
        private readonly IMediaManager mediaManager;
        private readonly ICoreMediaStore mediaStore;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;

        public StyleUpdater(IStyleService styleService, IFileManager fileManager, ISerializationHelper serializationHelper,
            IBinaryDownloaderService binaryDownloaderService, ILocalizationManager localizationManager,
            ILocalResourceManager localResourceManager, ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            IFontUpdater fontUpdater, IMediaManager mediaManager, ICoreMediaStore mediaStore, ICoreLorvinoXmlProcessor lorvinoXmlProcessor)
        {
            this.styleService = styleService;
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;
            this.binaryDownloaderService = binaryDownloaderService;
            this.localizationManager = localizationManager;
            this.localResourceManager = localResourceManager;
            this.fontUpdater = fontUpdater;
            this.mediaManager = mediaManager;
            this.mediaStore = mediaStore;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            // Created once per instance, so a single exit or logout cancellation stops every
            // download this updater starts.
            localCancellationCoordinator = localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit | CancellationReason.Logout);
        }

        /// <summary>
        /// Downloads all current styles so that they are available offline.
        /// </summary>
        public async Task DownloadMissingStylesAsync()
        {
            // Task.Run gets the token too, so a task whose token is already cancelled never starts
            // its body.
            Task task = Task.Run(async () =>
            {
                try
                {
                    CultureInfo culture = localizationManager.CurrentUICulture;
                    Style[] cachedStyles = await DownloadStyleListOrReadCached(culture);
                    // A null list means neither the server reply nor the local copy deserialized,
                    // so nothing is downloaded or overwritten.
                    if (cachedStyles != null)
                    {
                        Style[] downloadedStyles = await UpdateStyles(culture, cachedStyles);
                        // Replaces the stored list with the surviving styles only; their Logo
                        // values were filled in during UpdateStyles.
                        await SaveCachedStyleList(culture, downloadedStyles);
                    }
                }
                catch (System.OperationCanceledException)
                {
                }
            }, localCancellationCoordinator.Token);
            await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(_ => task);
        }

        /// <summary>
        /// Downloads the list of styles from server, or gets the cached list in case there is no internet connection.
        /// </summary>
        /// <returns>Style list</returns>
        public virtual async Task<Style[]> DownloadStyleListOrReadCached(CultureInfo culture)
        {
            // The server reply is tried first; a null deserialization result falls through to the
            // locally saved list for the same culture.
            var json = await styleService.DownloadStyleListJson(culture, localCancellationCoordinator.Token);
            Style[] cachedStyles = serializationHelper.Deserialize<Style[]>(json);
            if (cachedStyles == null)
            {
                json = localResourceManager.LoadStyleList(culture);
                cachedStyles = serializationHelper.Deserialize<Style[]>(json);
            }
            return cachedStyles;
        }

        /// <summary>
        /// Saves given styles to json format.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="cachedStyles"></param>
        public virtual async Task SaveCachedStyleList(CultureInfo culture, Style[] cachedStyles)
        {
            // Only styles that got a logo from their CSS contribute a mapping, and the mapping
            // save is skipped entirely when there are none.
            var logoEntities = cachedStyles.Select(x => x.Logo).Where(x => x != null);
            if (logoEntities.Any()) await mediaStore.SaveStylesLogosMappings(logoEntities, culture);
            string json = serializationHelper.Serialize(cachedStyles);
            await localResourceManager.SaveStyleListAsync(culture, json);
        }

        /// <summary>
        /// Downloads all assets of the given styles. If a style cannot be downloaded, it is removed from the list.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="styles">List of styles</param>
        /// <returns></returns>
        public virtual async Task<Style[]> UpdateStyles(CultureInfo culture, IEnumerable<Style> styles)
        {
            // Keeps input order; null entries and styles whose assets failed are left out of the
            // result.
            List<Style> cachedStyles = new List<Style>();
            foreach (Style style in styles)
            {
                // Checked before each style, so a cancellation throws out of the loop before
                // SaveCachedStyleList runs, and the stored list keeps its previous contents.
                localCancellationCoordinator.Token.ThrowIfCancellationRequested();
                if (style == null) continue;
                bool cached = await DownloadStyleIfNotCached(culture, style);
                if (cached) cachedStyles.Add(style);
            }
            return cachedStyles.ToArray();
        }

        /// <summary>
        /// Downloads style and all its assets if they are not already in the cache.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="style"></param>
        /// <returns>True, if all assets was downloaded.</returns>
        public virtual async Task<bool> DownloadStyleIfNotCached(CultureInfo culture, Style style)
        {
            string cssContent = await ReadCachedCssOrDownloadIfNotExist(culture, style);
            // A missing or empty stylesheet rejects the style outright, because fonts and logo
            // cannot be found without it.
            if (string.IsNullOrEmpty(cssContent)) return false;

            await DownloadStyleSwfIfNotExist(culture, style);
            bool result = await DownloadStyleFonts(cssContent);
            // The logo is only attempted when fonts succeeded. Fonts ok and logo ok gives true;
            // fonts failing gives false without touching the logo.
            if (result) result = await DownloadStyleLogo(culture, style, cssContent);
            return result;
        }

        /// <summary>
        /// Loads a css file from cache or downloads it from the server.
        /// </summary>
        /// <returns></returns>
        public virtual async Task<string> ReadCachedCssOrDownloadIfNotExist(CultureInfo culture, Style style)
        {
            var styleCssFileName = style.GetStyleCssFileName();
            // A stylesheet already on disk is read back without contacting the server.
            if (!localResourceManager.IsStyleAssetAvailable(culture, style.GetStyleCssFileName()))
            {
                string styleCss = await styleService.DownloadStyleCss(culture,style.Id, localCancellationCoordinator.Token);
                // An empty download is returned as is, so the caller treats it as failure. A
                // download that cannot be saved returns null, so an unsaved stylesheet is never
                // reported as cached.
                if (!string.IsNullOrEmpty(styleCss))
                {
                    var isSaved = await localResourceManager.SaveStyleCssAsync(culture, styleCssFileName, styleCss);
                    if (!isSaved) return null;
                }
                return styleCss;
            }
            return localResourceManager.LoadStyleCss(culture, styleCssFileName);
        }

        /// <summary>
        /// Downloads SWF file from the server if it is not already in cache.
        /// </summary>
        public virtual async Task<bool> DownloadStyleSwfIfNotExist(CultureInfo culture, Style style)
        {
            string swfFileName = style.GetStyleSwfFileName();
            // Returns true when the file already exists, false for an empty download, and
            // otherwise the outcome of saving it.
            if (!localResourceManager.IsStyleAssetAvailable(culture, swfFileName))
            {
                var data = await binaryDownloaderService.DownloadBytesAsync(style.Swf);
                if (!data.IsNullOrEmpty())
                {
                    return await localResourceManager.SaveStyleAssetAsync(culture, swfFileName, data);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Downloads all fonts defined in the CSS file.
        /// </summary>
        public virtual async Task<bool> DownloadStyleFonts(string cssContent)
        {
            if (string.IsNullOrEmpty(cssContent)) return false;

            var fontNames = new List<string>();
            foreach (Match match in Regex.Matches(cssContent, CssFontFaceRegex))
            {
                // The pattern has exactly one capture group, so a successful match has two groups:
                // the whole match plus the url.
                if (match.Success && match.Groups.Count == 2)
                {
                    // Strips surrounding single or double quotes, turning 'a.woff' into a.woff
                    // before it is handed to the font updater.
                    fontNames.Add(match.Groups[1].Value.Trim('\'', '\"'));
                }
            }
            // A stylesheet with no matching @font-face blocks needs no fonts and counts as
            // success.
            if (fontNames.Count > 0)
            {
                var result = await fontUpdater.DownloadMissingFontsAsync(fontNames);
                return result.IsSucceeded;
            }
            else return true;
        }

        /// <summary>
        /// Downloads the logo defined in the CSS file.
        /// </summary>
        public virtual async Task<bool> DownloadStyleLogo(CultureInfo culture, Style style, string cssContent)
        {
            // Stays true when the CSS yields no logo entity or the logo file is already stored
            // locally.
            var result = true;
            var logoEntity = lorvinoXmlProcessor.CreateLogoEntity(cssContent);
            if (logoEntity!=null)
            {
                // Assigned before the download, so the style carries its logo entity whether or
                // not the file download then succeeds.
                style.Logo = logoEntity;
                if (!localResourceManager.IsStyleAssetAvailable(culture, logoEntity.FileName))
                {
                    byte[] data = await binaryDownloaderService.DownloadBytesAsync(logoEntity.Url);
                    // An empty download counts as failure without attempting a save; otherwise the
                    // save result decides.
                    result = !data.IsNullOrEmpty() 
                        ? await localResourceManager.SaveStyleAssetAsync(culture, logoEntity.FileName, data) 
                        : false;
                }
            }
            return result;
        }
    }
}
