/*
 * Builds absolute paths to bundled resources, starting from the folder that holds this assembly.
 * The constructor computes the fonts, font information, styles root, UI fonts and portable
 * template paths once, through the virtual Get…FolderPath methods. A subclass that overrides those
 * methods therefore changes what the properties return. Culture-specific style paths are built on
 * demand from the stored styles root. General resources sit under Resources, while styles and UI
 * fonts sit under Flash/Resources.
 */
using System.Globalization;
using System.IO;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Utils.Resources;

namespace JalleRio.Windows.Desktop.Utils
{
	/// <summary>
	/// Stat for the locator: "(install folder)/Resources/"
	/// Files include:
	/// Fonts, FontInformation, Style informations.
	/// </summary>
	public class InstalledResourceLocator : IInstalledResourceLocator
	{
		/// <summary>
		/// Folder and file names that are joined with Path.Combine; they are protected so
		/// subclasses can build the same layout under another root.
		/// </summary>
		protected const string ResourcesBaseFolderName = "Resources";
		protected const string EditorBaseFolderName = "editor";
		protected const string FontsFolderName = "Fonts";
		protected const string FontInformationFolderName = "FontInformation";
		protected const string FontInformationJsonFileName = "font-information.json";
		protected const string FlashUiFontsFolderName = "ui-fonts";
		protected const string StylesFolderName = "Styles";
		protected const string StyleJsonFileName = "style-information.json";
		protected const string FlashFolderName = "Flash";
		protected const string PortableFolderName = "Portable"; //Holds the template of the Portable Version.

		private readonly string rootStylesFolderPath;
		private readonly string fontsFolderPath;
		private readonly string fontInformationFolderPath;
		private readonly string fontInformationJsonFilePath;
		private readonly string flashUiFontsFolderPath;
		private readonly string portableTemplateFolder;

		/// <summary>
		/// Kept for subclasses; the paths built in this class depend only on the install folder.
		/// </summary>
		protected readonly IUserStoragePathProvider userStoragePathProvider;

		public InstalledResourceLocator(IUserStoragePathProvider userStoragePathProvider)
		{
			// Assigned before the virtual path methods below are called, since an override may
			// read it.
			this.userStoragePathProvider = userStoragePathProvider;

			// editor/Resources/
			var baseResourcesFolderPath = GetBaseResourcesFolderPath();
			
			fontsFolderPath = Path.Combine(baseResourcesFolderPath, FontsFolderName);
			fontInformationFolderPath = Path.Combine(baseResourcesFolderPath, FontInformationFolderName);
			fontInformationJsonFilePath = Path.Combine(fontInformationFolderPath, FontInformationJsonFileName);
			// In C#, virtual calls made from a constructor reach a subclass override before that
			// subclass's own constructor body has run.
			rootStylesFolderPath = GetStylesFolderPath();
			flashUiFontsFolderPath = GetFlashUiFontsFolderPath();
			// Calls GetBaseResourcesFolderPath a second time rather than reusing the local value;
			// the result is the same unless an override returns different values across calls.
			portableTemplateFolder = Path.Combine(GetBaseResourcesFolderPath(), PortableFolderName);
		}

		/// <summary>
		/// editor/Resources/Fonts
		/// </summary>
		public string FontsFolderPath
		{
			get { return fontsFolderPath; }
		}

		public string FlashUiFontsFolderPath
		{
			get { return flashUiFontsFolderPath; }
		}
		
		public string PortableTemplateFolder
		{
			get { return portableTemplateFolder; }
		}

		/// <summary>
		/// editor/Resources/FontInformation
		/// </summary>
		public string FontInformationFolderPath
		{
			get { return fontInformationFolderPath; }
		}

		/// <summary>
		/// editor/Resources/FontInformation/font-information.json
		/// </summary>
		public string FontInformationJsonFilePath
		{
			get
			{
				return fontInformationJsonFilePath;
			}
		}

		/// <summary>
		/// editor/flash/Resources/Styles/{culture.TwoLetterISOLanguageName}
		/// </summary>
		public string GetStylesFolderPath(CultureInfo currentCulture)
		{
			// Only the two-letter code is used, so en-US and en-GB share the folder "en"; the
			// invariant culture gives "iv".
			var stylesCultureFolder = currentCulture.TwoLetterISOLanguageName;
			return Path.Combine(rootStylesFolderPath, stylesCultureFolder);
		}

		/// <summary>
		/// editor/Resources/Styles/{culture}/style-information.json
		/// </summary>
		public string GetStyleListFilePath(CultureInfo currentCulture)
		{
			// Example: for de-DE the result is {styles root}/de/style-information.json.
			return Path.Combine(GetStylesFolderPath(currentCulture), StyleJsonFileName);
		}

		/// <summary>
		/// (install folder)/Resources/
		/// </summary>
		protected virtual string GetBaseResourcesFolderPath()
		{
			return Path.Combine(GetInstallFolder(), ResourcesBaseFolderName);
		}

		/// <summary>
		/// (install folder)/Flash/Resources/Styles
		/// </summary>
		protected virtual string GetStylesFolderPath()
		{
			// The parts are joined in order, e.g. {install}/Flash/Resources/Styles, with Flash and
			// Resources reversed compared with the base resources path.
			return Path.Combine(GetInstallFolder(), FlashFolderName, ResourcesBaseFolderName, StylesFolderName);
		}

		/// <summary>
		/// (install folder)/Flash/Resources/ui-fonts
		/// </summary>
		protected virtual string GetFlashUiFontsFolderPath()
		{
			return Path.Combine(GetInstallFolder(), FlashFolderName, ResourcesBaseFolderName, FlashUiFontsFolderName);
		}

		protected static string GetInstallFolder()
		{
			// Takes the directory of this assembly's file on disk, so every path follows wherever
			// the binaries are deployed.
			return Path.GetDirectoryName(typeof(InstalledResourceLocator).Assembly.Location);
		}
	}
}
