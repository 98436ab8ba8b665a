/*
 * Computes every resource path once, in the constructor, from three virtual methods. By default
 * these root the paths at the executing assembly's directory: Resources for fonts, font
 * information and the portable template, and Flash/Resources for styles and UI fonts. Subclasses
 * override the virtual methods to move these roots. Culture-specific style paths are built on each
 * call from the cached styles root.
 */
using System;
using System.Globalization;
using System.IO;

using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.Resources
{
	public abstract class ResourceLocatorBase : IResourceLocator
	{
		protected const string ResourcesBaseFolderName = "Resources";
		protected const string EditorBaseFolderName = "editor";

		protected const string FontsFolderName = "Fonts";
		protected const string FontInformationFolderName = "FontInformation";
		protected const string FontInformationJsonFileName = "font-information.json";
		protected const string FlashUiFontsFolderName = "ui-fonts";

		protected const string StylesFolderName = "Styles";
		protected const string StyleJsonFileName = "style-information.json";

		protected const string FlashFolderName = "Flash";

		protected const string PortableFolderName = "Portable";

		/// <summary>
		/// Resolved once per process and shared by every subclass instance, since the field is
		/// static.
		/// </summary>
		private static readonly Lazy<string> LazyInstallationFolder = new Lazy<string>(() =>
		{
			return AssemblyHelper.GetExecutingAssemblyDirectoryPath();
		});

		protected static string InstallationFolder => LazyInstallationFolder.Value;

		private readonly string rootStylesFolderPath;
		private readonly string fontsFolderPath;
		private readonly string fontInformationFolderPath;
		private readonly string fontInformationJsonFilePath;
		private readonly string flashUiFontsFolderPath;

		private readonly string portableTemplateFolder;

		protected readonly IUserStoragePathProvider userStoragePathProvider;

		/// <summary>
		/// The provider is assigned before the virtual path methods run, so overrides can rely on
		/// it. Fields declared in a subclass are not yet initialised at this point.
		/// </summary>
		public ResourceLocatorBase(IUserStoragePathProvider userStoragePathProvider)
		{
			this.userStoragePathProvider = userStoragePathProvider;

			var baseResourcesFolderPath = GetBaseResourcesFolderPath();

			fontsFolderPath = Path.Combine(baseResourcesFolderPath, FontsFolderName);
			fontInformationFolderPath = Path.Combine(baseResourcesFolderPath, FontInformationFolderName);
			fontInformationJsonFilePath = Path.Combine(fontInformationFolderPath, FontInformationJsonFileName);

			rootStylesFolderPath = GetStylesFolderPath();
			flashUiFontsFolderPath = GetFlashUiFontsFolderPath();

			portableTemplateFolder = Path.Combine(GetBaseResourcesFolderPath(), PortableFolderName);
		}


		public string FontsFolderPath => fontsFolderPath;

		public string FlashUiFontsFolderPath => flashUiFontsFolderPath;

		public string PortableTemplateFolder => portableTemplateFolder;

		public string FontInformationFolderPath => fontInformationFolderPath;

		public string FontInformationJsonFilePath => fontInformationJsonFilePath;

		/// <summary>
		/// Only the two-letter language name is used; for example, fr-FR gives &lt;styles
		/// root&gt;/fr.
		/// </summary>
		public string GetStylesFolderPath(CultureInfo currentCulture) => Path.Combine(rootStylesFolderPath, currentCulture.TwoLetterISOLanguageName);

		/// <summary>
		/// For example, de-DE gives &lt;styles root&gt;/de/style-information.json.
		/// </summary>
		public string GetStyleListFilePath(CultureInfo currentCulture) => Path.Combine(GetStylesFolderPath(currentCulture), StyleJsonFileName);

		protected virtual string GetBaseResourcesFolderPath()
		{
			return Path.Combine(InstallationFolder, ResourcesBaseFolderName);
		}

		/// <summary>
		/// The default is &lt;install&gt;/Flash/Resources/Styles. Note that Flash comes before
		/// Resources, unlike the base resources folder.
		/// </summary>
		protected virtual string GetStylesFolderPath()
		{
			return Path.Combine(InstallationFolder, FlashFolderName, ResourcesBaseFolderName, StylesFolderName);
		}

		protected virtual string GetFlashUiFontsFolderPath()
		{
			return Path.Combine(InstallationFolder, FlashFolderName, ResourcesBaseFolderName, FlashUiFontsFolderName);
		}
	}
}
