/*
 * Reads and writes fonts, the font information JSON, per-culture style lists, style CSS and style
 * assets across two folder sets, one from the installed locator and one from the cached locator.
 * Every load tries the cached copy first and falls back to the installed copy. Every save and
 * download writes into the cached folders, so a later load picks up the saved copy. Availability
 * checks and GetFontPath walk both locators, installed first. Normal font names go through the
 * font helper's swf-to-keg extension swap before any lookup, but Flash UI font names are used as
 * given.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Desktop.Utils.Resources
{
	/// <summary>
	/// With MEF's Shared policy, one instance is reused for every import in a container.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class LocalResourceManager : ILocalResourceManager
	{
		private readonly IFileManager fileManager;

		private readonly IInstalledResourceLocator installedResourceLocator;
		private readonly ICachedResourceLocator cachedResourceLocator;

		private readonly IFontHelper fontHelper;
		private readonly IFontDownloaderService fontDownloaderService;

		/// <summary>
		/// Order matters: installed comes before cached, so the lookup loops report the installed
		/// location when both folders hold the file.
		/// </summary>
		private readonly IResourceLocator[] resourceLocators;


		public LocalResourceManager(IFileManager fileManager, IInstalledResourceLocator installedResourceLocator, ICachedResourceLocator cachedResourceLocator
			, IFontHelper fontHelper, IFontDownloaderService fontDownloaderService)
		{
			this.fileManager = fileManager;

			this.installedResourceLocator = installedResourceLocator;
			this.cachedResourceLocator = cachedResourceLocator;

			this.fontHelper = fontHelper;
			this.fontDownloaderService = fontDownloaderService;

			resourceLocators = new IResourceLocator[] { installedResourceLocator, cachedResourceLocator };
		}

		/// <summary>
		/// A zero-length file counts as missing. A name ending in .swf is looked up under the keg
		/// name the helper returns, in the installed fonts folder and then in the cached one.
		/// </summary>
		public bool IsNormalFontAvailable(string fontFileName)
		{
			var convertedFileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);

			foreach (var resourceLocator in resourceLocators)
			{
				if (fileManager.FileExists(resourceLocator.FontsFolderPath, convertedFileName) && fileManager.GetFileSize(resourceLocator.FontsFolderPath, convertedFileName) > 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Dispatches on the font type. Any FontType other than the two handled here throws
		/// NotImplementedException.
		/// </summary>
		public byte[] LoadFont(string fontFileName, FontType fontType)
		{
			switch (fontType)
			{
				case FontType.NormalFont:
					return LoadNormalFont(fontFileName);
				case FontType.FlashUIFont:
					return LoadFlashUiFont(fontFileName);
				default:
					throw new NotImplementedException("Font type not handled: " + fontType);
			}
		}

		/// <summary>
		/// Because this method is async, an unhandled font type's exception is stored in the
		/// returned task and surfaces when the task is awaited.
		/// </summary>
		public async Task<MediaDownloadResult> DownloadAndSaveFontAsync(string fontFileName, FontType fontType, CancellationToken cancellationToken)
		{
			switch (fontType)
			{
				case FontType.NormalFont:
					return await DownloadAndSaveNormalFontAsync(fontFileName, cancellationToken);
				case FontType.FlashUIFont:
					return await DownloadAndSaveFlashUiFontAsync(fontFileName, cancellationToken);
				default:
					throw new NotImplementedException("Font type not handled: " + fontType);
			}
		}


		private byte[] LoadNormalFont(string fontFileName)
		{
			var convertedFileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);
			return LoadResource(cachedResourceLocator.FontsFolderPath, installedResourceLocator.FontsFolderPath, convertedFileName);
		}

		/// <summary>
		/// Saves under the converted keg name in the cached fonts folder, which is the folder
		/// LoadNormalFont checks first.
		/// </summary>
		private async Task<MediaDownloadResult> DownloadAndSaveNormalFontAsync(string fontFileName, CancellationToken cancellationToken)
		{
			var convertedFileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);

			return await fontDownloaderService.DownloadAndSaveFontAsync(cachedResourceLocator.FontsFolderPath, convertedFileName, cancellationToken);
		}

		/// <summary>
		/// The name is used as is, with no extension swap.
		/// </summary>
		private byte[] LoadFlashUiFont(string uiFontName)
		{
			return LoadResource(cachedResourceLocator.FlashUiFontsFolderPath, installedResourceLocator.FlashUiFontsFolderPath, uiFontName);
		}

		private async Task<MediaDownloadResult> DownloadAndSaveFlashUiFontAsync(string uiFontName, CancellationToken cancellationToken)
		{
			return await fontDownloaderService.DownloadAndSaveFontAsync(cachedResourceLocator.FlashUiFontsFolderPath, uiFontName, cancellationToken);
		}

		/// <summary>
		/// Prefers the cached JSON written by SaveFontInformationAsync and otherwise reads the
		/// installed copy without checking that it exists.
		/// </summary>
		public string LoadFontInformation()
		{
			if (fileManager.FileExists(cachedResourceLocator.FontInformationJsonFilePath))
			{
				return fileManager.ReadTextFile(cachedResourceLocator.FontInformationJsonFilePath);
			}

			return fileManager.ReadTextFile(installedResourceLocator.FontInformationJsonFilePath);
		}

		/// <summary>
		/// Returns the file manager's write result.
		/// </summary>
		public async Task<bool> SaveFontInformationAsync(byte[] content)
		{
			return await fileManager.WriteFileAsync(cachedResourceLocator.FontInformationJsonFilePath, content);
		}

		/// <summary>
		/// Both locators pick the file inside the culture's two-letter language folder, so de-DE
		/// and de-AT read the same style list.
		/// </summary>
		public string LoadStyleList(CultureInfo culture)
		{
			var styleListPath = cachedResourceLocator.GetStyleListFilePath(culture);
			if (fileManager.FileExists(styleListPath))
			{
				return fileManager.ReadTextFile(styleListPath);
			}

			styleListPath = installedResourceLocator.GetStyleListFilePath(culture);
			return  fileManager.ReadTextFile(styleListPath);
		}

		public async Task<bool> SaveStyleListAsync(CultureInfo culture, string content)
		{
			var styleListFile = cachedResourceLocator.GetStyleListFilePath(culture);
			return await fileManager.WriteTextFileAsync(styleListFile, content);
		}

		/// <summary>
		/// Unlike IsNormalFontAvailable, an empty file still counts as available here.
		/// </summary>
		public bool IsStyleAssetAvailable(CultureInfo culture, string assetFileName)
		{
			foreach (var resourceLocator in resourceLocators)
			{
				var path = Path.Combine(resourceLocator.GetStylesFolderPath(culture), assetFileName);
				if (fileManager.FileExists(path))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The existence check takes folder and name separately, while the read uses the combined
		/// path. When the cached file is absent, the installed file is read without an existence
		/// check.
		/// </summary>
		public string LoadStyleCss(CultureInfo culture, string cssFileName)
		{
			var stylesDir = cachedResourceLocator.GetStylesFolderPath(culture);

			if (fileManager.FileExists(stylesDir, cssFileName))
			{
				return fileManager.ReadTextFile(Path.Combine(stylesDir, cssFileName));
			}

			stylesDir = installedResourceLocator.GetStylesFolderPath(culture);
			return fileManager.ReadTextFile(Path.Combine(stylesDir, cssFileName));
		}

		public async Task<bool> SaveStyleAssetAsync(CultureInfo culture, string assetFileName, byte[] content)
		{
			var styleListFile = Path.Combine(cachedResourceLocator.GetStylesFolderPath(culture), assetFileName);
			return await fileManager.WriteFileAsync(styleListFile, content);
		}

		public async Task<bool> SaveStyleCssAsync(CultureInfo culture, string cssFileName, string css)
		{
			var cssFile = Path.Combine(cachedResourceLocator.GetStylesFolderPath(culture), cssFileName);
			return await fileManager.WriteTextFileAsync(cssFile, css);
		}

		/// <summary>
		/// Only the installed locator's template folder is used. There is no cached alternative.
		/// </summary>
		public string PortableTemplatePath()
		{
			return installedResourceLocator.PortableTemplateFolder;
		}
		
		/// <summary>
		/// Shared by both font loaders. If the cached file is absent, the installed path is read
		/// without a check, so any failure comes from ReadAllBytes.
		/// </summary>
		private byte[] LoadResource(string cachedDir, string installedDir, string fileName)
		{
			var path = Path.Combine(cachedDir, fileName);
			if (fileManager.FileExists(path))
			{
				return fileManager.ReadAllBytes(path);
			}

			return fileManager.ReadAllBytes(Path.Combine(installedDir, fileName));
		}

		/// <summary>
		/// For each locator, the Fonts folder is checked before the Flash UI folder, so an
		/// installed Flash UI font wins over a cached normal font with the same name. The name is
		/// not converted to keg here. Returns null when no non-empty match exists.
		/// </summary>
		public string GetFontPath(string fontName)
		{
			foreach (var locator in resourceLocators)
			{
				if (fileManager.FileExistsAndNotEmpty(locator.FontsFolderPath, fontName))
				{
					return Path.Combine(locator.FontsFolderPath, fontName);
				}
				else if (fileManager.FileExistsAndNotEmpty(locator.FlashUiFontsFolderPath, fontName))
				{
					return Path.Combine(locator.FlashUiFontsFolderPath, fontName);
				}
			}
			return null;
		}
	}
}
