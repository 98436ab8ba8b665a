using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Desktop.Utils
{
	/// <summary>
	/// Resolves fonts, font information, style lists and style assets from two places: a per-user
	/// cache and the install folder. Reads prefer the cache; every write goes to the cache only.
	/// </summary>
	public class LocalResourceManager : ILocalResourceManager
	{
		private readonly IFileManager fileManager;
		private readonly IResourceLocator installedResourceLocator;
		private readonly ICachedResourceLocator cachedResourceLocator;
		private readonly IFontHelper fontHelper;
		private readonly IFontDownloaderService fontDownloaderService;
		private IResourceLocator[] resourceLocators;
		
		private const string DefaultFontName = "Arimo-Regular.keg";
		
		public LocalResourceManager(
			IFileManager fileManager,
			IResourceLocator installedResourceLocator,
			ICachedResourceLocator cachedResourceLocator,
			IFontHelper fontHelper,
			IFontDownloaderService fontDownloaderService)
		{
			this.fileManager = fileManager;
			this.installedResourceLocator = installedResourceLocator;
			this.cachedResourceLocator = cachedResourceLocator;
			this.fontHelper = fontHelper;
			this.fontDownloaderService = fontDownloaderService;
			// Order matters: the install folder is checked before the cache in every loop over
			// this array, while LoadResource checks the cache first.
			resourceLocators = new IResourceLocator[] { installedResourceLocator, cachedResourceLocator };
		}

		//Called when system fonts are culture independent. (FontInformation.json)
		public bool IsNormalFontAvailable(string fontFileName)
		{
			// Availability is tested under the .keg name, so callers may pass an .swf name and
			// still get a match.
			var replacedFontfileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);

			foreach (var locator in resourceLocators)
			{
				// A zero-length file counts as missing, so an empty placeholder left in either
				// folder never reports the font as available.
				if (fileManager.FileExists(locator.FontsFolderPath, replacedFontfileName) &&
				    fileManager.GetFileSize(locator.FontsFolderPath, replacedFontfileName) > 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Get the bytes of the font. Called by the system fonts or the fonts associated with a style or a template.
		/// Checks the following folders when try to find the already downloaded fonts:
		/// 1. - editor/Resources/Fonts
		/// Fonts old path - editor/fonts
		/// 2. - {local user}/Resources/Fonts (downloaded)
		/// Fonts old path - {local user}/JalleRio/fonts
		/// Legacy fonts old path - {local user}/JalleRio/fonts/special
		/// </summary>
		public byte[] LoadFont(string fontFileName, FontType fontType)
		{
			switch (fontType)
			{
				case FontType.Normal:
					return LoadNormalFont(fontFileName);

				case FontType.FlashUi:
					return LoadFlashUiFont(fontFileName);

				default:
					throw new NotImplementedException("Font type not handled: " + fontType);
			}
		}

		/// <summary>
		/// Download a font. Checks the following folders:
		/// 1. - manifest folder, e.g. c:\Users\{username}\JalleRio\Cache\{machinename}\fonts
		/// Fonts old path - editor/fonts
		/// Legacy fonts old path - editor/fonts/special
		/// 2. - {local user}/APPDATA/JalleRio/Cache/{machinename}/fonts
		/// Fonts old path - {local user}/JalleRio/fonts
		/// Legacy fonts old path - {local user}/JalleRio/fonts/special
		/// 3. editor/presentation-container/presentation-container/bin/fonts/special
		/// </summary>
		public async Task<byte[]> DownloadFontAsync(string fontFileName, FontType fontType)
		{
			switch (fontType)
			{
				case FontType.Normal:
					return await DownloadNormalFontAsync(fontFileName);

				case FontType.FlashUi:
					return await DownloadFlashUiFontAsync(fontFileName);

				default:
					throw new NotImplementedException("Font type not handled: " + fontType);
			}
		}
		
		/// <summary>
		/// The fallback when a download returns null. It goes through LoadResource, so if the
		/// default font is in neither folder the read of the install path is what fails.
		/// </summary>
		private byte[] LoadDefaultFont()
		{
			// Unlike the loops over resourceLocators, the cache copy wins over the installed copy
			// here.
			return LoadResource(cachedResourceLocator.FontsFolderPath, installedResourceLocator.FontsFolderPath, DefaultFontName);
		}
		
		private byte[] LoadNormalFont(string fontFileName)
		{
			// Same .keg substitution as IsNormalFontAvailable, so a name that passed that check
			// resolves to the same file here.
			var replacedFontfileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);
			return LoadResource(cachedResourceLocator.FontsFolderPath, installedResourceLocator.FontsFolderPath, replacedFontfileName);
		}

		private async Task<byte[]> DownloadNormalFontAsync(string fontFileName)
		{
			var replacedFontfileName = fontHelper.ReplaceExtensionWithKegIfExtensionIsSwf(fontFileName);
			// Downloads go into the cache fonts folder, never the install folder.
			var fontFileContent = await fontDownloaderService.DownloadFontAsync(cachedResourceLocator.FontsFolderPath, replacedFontfileName);
			// A null download result falls back to the default font, so callers get bytes instead
			// of null whenever the default font can be read.
			return fontFileContent ?? LoadDefaultFont();

		}
		
		/// <summary>
		/// UI font names are used as given, with no .keg substitution, unlike normal fonts.
		/// </summary>
		private byte[] LoadFlashUiFont(string uiFontName)
		{
			return LoadResource(cachedResourceLocator.FlashUiFontsFolderPath, installedResourceLocator.FlashUiFontsFolderPath, uiFontName);
		}

		private async Task<byte[]> DownloadFlashUiFontAsync(string uiFontName)
		{
			var fontFileContent =
				await fontDownloaderService.DownloadFontAsync(cachedResourceLocator.FlashUiFontsFolderPath, uiFontName);
			return fontFileContent ?? LoadDefaultFont();
		}

		/// <summary>
		/// Load editor/Resources/Fonts/FontInformation/font-information.json
		/// </summary>
		public string LoadFontInformation()
		{
			// Only the existence of the cached copy is checked, not its size, so an empty cached
			// file hides the installed one.
			if (fileManager.FileExists((cachedResourceLocator.FontInformationJsonFilePath)))
			{
				return fileManager.ReadTextFile(cachedResourceLocator.FontInformationJsonFilePath);
			}

			return fileManager.ReadTextFile(installedResourceLocator.FontInformationJsonFilePath);
		}

		/// <summary>
		/// Save editor/Resources/Fonts/FontInformation/font-information.json
		/// </summary>
		public async Task<bool> SaveFontInformationAsync(byte[] content)
		{
			// Written to the cache path, which LoadFontInformation prefers from then on.
			return await fileManager.WriteFileAsync(cachedResourceLocator.FontInformationJsonFilePath, content);
		}

		/// <summary>
		/// Load style list, one is already downloaded locally (saveStyles button in Settings>StyleManagement) and 
		/// one is from the install folder. (style-information.json)
		/// 1. - {local user}/Resources/Styles/{culture}
		/// 2. - editor/Resources/Styles/{culture}, for example editor/Resources/Styles/en/style-information.json
		/// 
		/// Style list json file is culture dependent, because the including contants are culture dependent too.
		/// </summary>
		public string LoadStyleList(CultureInfo culture)
		{
			// The cached list for this culture wins; the installed list is read only when no
			// cached file exists.
			var styleListFilePath = cachedResourceLocator.GetStyleListFilePath(culture);
			if (fileManager.FileExists(styleListFilePath))
			{
				return fileManager.ReadTextFile(styleListFilePath);
			}

			styleListFilePath = installedResourceLocator.GetStyleListFilePath(culture);
			return fileManager.ReadTextFile(styleListFilePath);
		}

		/// <summary>
		/// Save style list on the local machine (saveStyles button in Settings>StyleManagement)
		/// {local user}/Resources/Styles/{culture}
		/// </summary>
		public async Task<bool> SaveStyleListAsync(CultureInfo culture, string content)
		{
			var styleListFilePath = cachedResourceLocator.GetStyleListFilePath(culture);
			return await fileManager.WriteTextFileAsync(styleListFilePath, content);
		}

		/// <summary>
		/// Check the following folders when try to find the style asset:
		/// Styles [User local path]/Resources/Styles/{culture}
		///		   [installed path]/Resources/Styles/{culture}
		/// </summary>
		public bool IsStyleAssetAvailable(CultureInfo culture, string assetFileName)
		{
			foreach (var locator in resourceLocators)
			{
				// Here the install folder is checked before the cache, the reverse of
				// LoadStyleCss.
				var fullAssetPath = System.IO.Path.Combine(locator.GetStylesFolderPath(culture), assetFileName);
				if (fileManager.FileExists(fullAssetPath))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Load style information, one is already downloaded locally (saveStyles button in Settings>StyleManagement) and 
		/// one is from the install folder. (style-information.json)
		/// 1. - {local user}/Resources/Styles/{culture}
		/// 2. - editor/Resources/Styles/{culture}, for example editor/Resources/Styles/en/style-information.json
		/// 
		/// Style information json file is culture dependent, because the including contants are culture dependent too.
		/// </summary>
		public string LoadStyleCss(CultureInfo culture, string cssFileName)
		{
			var stylesFolderPath = cachedResourceLocator.GetStylesFolderPath(culture);
			// Cache first, then the install folder, with no existence check on the second read.
			if (fileManager.FileExists(stylesFolderPath, cssFileName))
			{
				return fileManager.ReadTextFile(System.IO.Path.Combine(stylesFolderPath, cssFileName));
			}

			stylesFolderPath = installedResourceLocator.GetStylesFolderPath(culture);
			return fileManager.ReadTextFile(System.IO.Path.Combine(stylesFolderPath, cssFileName));
		}

		/// <summary>
		/// Save the asset(css, image etc.) on the local machine (saveStyles button in Settings>StyleManagement)
		/// [User local path]/Resources/Styles/{culture}
		/// </summary>
		public async Task<bool> SaveStyleAssetAsync(CultureInfo culture, string assetFileName, byte[] content)
		{
			var path = System.IO.Path.Combine(cachedResourceLocator.GetStylesFolderPath(culture), assetFileName);
			return await fileManager.WriteFileAsync(path, content);
		}

		/// <summary>
		/// Save the css on the local machine (saveStyles button in Settings>StyleManagement)
		/// [User local path]/Resources/Styles/{culture}
		/// </summary>
		public async Task<bool> SaveStyleCssAsync(CultureInfo culture, string cssFileName, string css)
		{
			var path = System.IO.Path.Combine(cachedResourceLocator.GetStylesFolderPath(culture), cssFileName);
			return await fileManager.WriteTextFileAsync(path, css);
		}

		/// <summary>
		/// Gets C:\Users\{username}\AppData\Local\JalleRioDesktop\Resources\Portable
		/// </summary>
		/// <returns>Can contains subfolders too.</returns>
		public string PortableTemplatePath()
		{
			return installedResourceLocator.PortableTemplateFolder;
		}

		/// <summary>
		/// Reads the cached copy if the file exists there, otherwise the installed one. Only
		/// existence is tested, so an empty cached file is returned as an empty array.
		/// </summary>
		private byte[] LoadResource(string cachedDir, string installedDir, string fileName)
		{
			var cachedLocatedFile = System.IO.Path.Combine(cachedDir, fileName);
			if (fileManager.FileExists(cachedLocatedFile))
			{
				return fileManager.ReadAllBytes(cachedLocatedFile);
			}
			return fileManager.ReadAllBytes(System.IO.Path.Combine(installedDir, fileName));
		}

		/// <summary>
		/// Checks the normal fonts folder, then the UI fonts folder, for each locator in turn,
		/// install folder first. Empty files are skipped. Returns null when nothing is found.
		/// </summary>
		public string GetFontPath(string fontName)
		{
			foreach (var locator in resourceLocators)
			{
				if (fileManager.FileExistsAndNotEmpty(locator.FontsFolderPath, fontName))
				{
					return System.IO.Path.Combine(locator.FontsFolderPath, fontName);
				}
				if (fileManager.FileExistsAndNotEmpty(locator.FlashUiFontsFolderPath, fontName))
				{
					return System.IO.Path.Combine(locator.FlashUiFontsFolderPath, fontName);
				}
			}

			return null;
		}
	}
}
