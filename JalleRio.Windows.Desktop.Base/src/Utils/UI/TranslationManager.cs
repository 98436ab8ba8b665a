/*
 * Looks up localized strings from this assembly's Resources, either through the current UI
 * localization or for a given culture. It also builds file-dialog filter strings with a translated
 * label. GetSyncedPrezisText is left to subclasses.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Properties;
using WPFLocalizeExtension.Extensions;

namespace JalleRio.Windows.Desktop.Utils.UI
{
	public abstract class TranslationManager : ITranslationManager
	{
		public abstract string GetSyncedPrezisText();

		public virtual string GetTranslation(string key)
		{
			string result;
			// The key becomes "AssemblyName:Resources:key", the form the localize extension
			// resolves against the current culture.
			new LocExtension(GetFullyQualifiedKey(key)).ResolveLocalizedValue(out result);
			return result;
		}
		
		public virtual string GetTranslation(string key, CultureInfo cultureInfo)
		{
			try
			{
				// Any exception during the lookup gives null; ResourceManager also returns null
				// for a missing key.
				return Properties.Resources.ResourceManager.GetString(key, cultureInfo);
			}
			catch
			{
				return null;
			}
		}

		public string GetTranslatedFileExtensionFilter(string extensionFilter)
		{
			var splitted = extensionFilter.Split(';').Distinct(StringComparer.OrdinalIgnoreCase);
			splitted.AsParallel().ForAll(_ => _.ToLowerInvariant());
			var isPpt = extensionFilter.Contains("ppt");
			var isPdf = extensionFilter.Contains("pdf");
			var isVideo = extensionFilter.Contains("mp4");
			var isImage = extensionFilter.Contains("jpg");
			var keyName = "FilterStringAllSupportedMediaFiles";
			// The order matters: "ppt" without "pdf" wins first, then video, image and pdf. For
			// example, "*.pdf;*.ppt" skips the first branch and, with no mp4 or jpg, gets the PDF
			// label.
			if (isPpt && !isPdf)
			{
				keyName = "FilterStringPowerpointFiles";
			}
			else if (isVideo)
			{
				keyName = "FilterStringAllSupportedMediaFiles";
			}
			else if (isImage)
			{
				keyName = "FilterStringAllSupportedImages";
			}
			else if (isPdf)
			{
				keyName = "FilterStringPdfFiles";
			}
			else
			{
				keyName = "FilterStringAllSupportedAudioFiles";
			}
			// Example: "*.jpg;*.JPG;*.png" gives "{image label}|*.jpg;*.png", because duplicates
			// are removed ignoring case and the first spelling is kept.
			return string.Format("{0}|{1}", GetTranslation(keyName), string.Join(";", splitted));
		}

		private static string GetFullyQualifiedKey(string key)
		{
			return string.Format(
				"{0}:{1}:{2}",
				typeof(TranslationManager).Assembly.GetName().Name,
				nameof(Resources),
				key);
		}
	}
}
