/*
 * Tracks the UI and formatting cultures and applies them to the current thread and to
 * WPFLocalizeExtension's LocalizeDictionary. Each applied UI culture is published through
 * CultureChanged. Cultures are first applied when preferences finish loading, using the stored
 * culture for both or, if none is stored, the system cultures captured at construction.
 * ChangeLanguage(null) means follow the system; the choice is persisted and logged only when it
 * differs from the current cultures.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;

using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Platform;

using WPFLocalizeExtension.Engine;

namespace JalleRio.Windows.Desktop.Utils.UI
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class LocalizationManager : ILocalizationManager
	{
		private readonly Subject<CultureInfo> cultureChanged;

		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly IStructuredLogging structuredLogging;
		
		/// <summary>
		/// The first entry, en-US, is the fallback for unsupported UI cultures. Matching uses only
		/// the two-letter language, so en-GB counts as supported.
		/// </summary>
		public virtual CultureInfo[] SupportedCultures { get; } = new[]
		{
			new CultureInfo("en-US"),
			new CultureInfo("es-ES"),
			new CultureInfo("de-DE"),
			new CultureInfo("fr-FR"),
			new CultureInfo("pt-BR"),
			new CultureInfo("it-IT"),
			new CultureInfo("ko-KR"),
			new CultureInfo("ja-JP"),
			new CultureInfo("hu-HU")
		};

		public LocalizationManager(IPreferencesDataStorage preferencesDataStorage, IStructuredLogging structuredLogging)
		{
			this.preferencesDataStorage = preferencesDataStorage;
			this.structuredLogging = structuredLogging;

			cultureChanged = new Subject<CultureInfo>();

			// Captured before any change is applied, so these keep the values the thread had at
			// construction.
			SystemCulture = CultureInfo.CurrentCulture;
			SystemUICulture = CultureInfo.CurrentUICulture;

			// No culture is applied until preferences report loaded. Until then, CurrentCulture
			// and CurrentUICulture are null.
			preferencesDataStorage.PreferencesLoaded.Subscribe(_ => UpdateCultureFromPreferences());
		}

		public CultureInfo SystemUICulture { get; private set; }

		public CultureInfo SystemCulture { get; private set; }

		public CultureInfo CurrentUICulture { get; private set; }

		public CultureInfo CurrentCulture { get; private set; }

		public IObservable<CultureInfo> CultureChanged => cultureChanged;

		private void UpdateCultureFromPreferences()
		{
			var storedCulture = preferencesDataStorage.SelectedCulture;

			var uiCulture = storedCulture ?? SystemUICulture;
			var culture = storedCulture ?? SystemCulture;

			ChangeCulture(uiCulture, culture);
		}

		public void ChangeLanguage(CultureInfo cultureInfo)
		{
			var cultureSelectedFromSettingsDialog = (cultureInfo == null);
			var uiCulture = cultureSelectedFromSettingsDialog ? SystemUICulture : cultureInfo;
			var culture = cultureSelectedFromSettingsDialog ? SystemCulture : cultureInfo;

			// CultureInfo does not overload !=, so this compares references, and an equal culture
			// in a different instance counts as a change.
			if (CurrentUICulture != uiCulture || CurrentCulture != culture)
			{
				// Stores null for "follow system", so the next preference load falls back to the
				// system cultures again.
				preferencesDataStorage.SelectedCulture = cultureSelectedFromSettingsDialog ? null : uiCulture;

				structuredLogging
					.Create(ActionLogFieldValues.Select, ObjectLogFieldValues.Language, TriggerLogFieldValues.Dropdown)
					.WithField("selectedlanguage", cultureInfo?.Name)
					.Log();

				ChangeCulture(uiCulture, culture);
			}
		}

		/// <summary>
		/// See: http://stackoverflow.com/questions/786465/wpf-localization-c-sharp-and-satellite-assemblies
		/// </summary>
		private void ChangeCulture(CultureInfo uiCulture, CultureInfo culture)
		{
			// Only the UI culture is replaced. For example, zh-CN becomes en-US for the UI while
			// formatting stays zh-CN.
			if (!IsSupportedLanguage(uiCulture))
			{
				uiCulture = SupportedCultures.First();
			}

			CurrentUICulture = uiCulture;
			CurrentCulture = culture;

			LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
			LocalizeDictionary.Instance.Culture = uiCulture;

			// Only the calling thread's cultures are set here.
			Thread.CurrentThread.CurrentUICulture = uiCulture;
			Thread.CurrentThread.CurrentCulture = culture;

			// Subscribers receive the UI culture actually applied, which may be the en-US
			// fallback.
			cultureChanged.OnNext(uiCulture);
		}

		private bool IsSupportedLanguage(CultureInfo uiCulture)
		{
			return SupportedCultures.Any(t => t.TwoLetterISOLanguageName == uiCulture.TwoLetterISOLanguageName);
		}
	}
}
