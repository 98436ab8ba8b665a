/*
 * Loads and saves local copies of fonts, font information, style lists, style CSS and style
 * assets, and gives the font and portable template paths.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface ILocalResourceManager
    {
        string LoadFontInformation();
        /// <summary>
        /// Like the other Save methods, this returns a bool task that reports the outcome.
        /// </summary>
        Task<bool> SaveFontInformationAsync(byte[] content);
        bool IsNormalFontAvailable(string fontFileName);
        byte[] LoadFont(string fontFileName, FontType fontType);
        /// <summary>
        /// Downloads a font by file name and FontType, accepts a CancellationToken, and reports a
        /// MediaDownloadResult.
        /// </summary>
        Task<MediaDownloadResult> DownloadAndSaveFontAsync(string fontFileName, FontType fontType, CancellationToken cancellationToken);

        /// <summary>
        /// The style list, CSS and asset methods all take a CultureInfo, so each culture is loaded
        /// and saved separately.
        /// </summary>
        string LoadStyleList(CultureInfo culture);
        Task<bool> SaveStyleListAsync(CultureInfo culture, string content);

        bool IsStyleAssetAvailable(CultureInfo culture, string assetFileName);
        string LoadStyleCss(CultureInfo culture, string cssFileName);
        Task<bool> SaveStyleAssetAsync(CultureInfo culture, string assetFileName, byte[] content);
        Task<bool> SaveStyleCssAsync(CultureInfo culture, string cssFileName, string css);

        string PortableTemplatePath();
        string GetFontPath(string fontName);
    }
}
