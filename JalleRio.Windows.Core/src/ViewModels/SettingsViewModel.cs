/*
 * Abstract settings screen state for binding: account email, license name and expiry, app version,
 * language choice and auto-update status. The constructor subscribes to four streams of the update
 * manager, and Dispose releases them together with the localization helper. Initialize must run
 * before the language list or selection is used. It fills the account fields, builds LanguageItems
 * from the supported cultures plus a system-default entry, and selects the stored culture.
 * Subclasses supply the license name, several navigation targets, whether manual checks are
 * enabled, and how progress events become UpdateCurrentStep and UpdateCurrentProgressValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System.Linq;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels
{
	public abstract class SettingsViewModel : ConductorItemBase, ISettingsViewModel
	{
		/// <summary>
		/// Shown in place of a missing account email or app version.
		/// </summary>
		protected const string Unknown = "-";
		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly IUriNavigator uriNavigator;
		private readonly IEnvironmentInfoProvider environmentInfoProvider;
		private readonly IAutoUpdateManager autoUpdaterManager;
		private readonly ILocalizationManager localizationManager;
		private readonly IConnectionHealthChecker connectionHealthChecker;
		private readonly ILocalizableViewModelHelper localizableViewModelHelper;
		/// <summary>
		/// Holds the update-manager subscriptions made in the constructor; Dispose disposes and
		/// clears them.
		/// </summary>
		private readonly List<IDisposable> subscriptions;
		/// <summary>
		/// Created once, so the same instance is appended to LanguageItems and is also chosen when
		/// no culture is stored.
		/// </summary>
		private readonly SystemDefaultLanguageItemViewModel systemDefaultLanguageItem;
		private ILanguageItemViewModel selectedLanguage;

		private string accountEmail;
		private string license;
		private bool isUpdateDownloaded;
		private bool isUpdateInstalled;
		private bool isUpdateInProgress;
		private ApplicationUpdateEventType updateCurrentStep;
		private double updateCurrentProgressValue;

		public SettingsViewModel(
			IPreferencesDataStorage preferencesDataStorage,
			IUriNavigator uriNavigator,
			IEnvironmentInfoProvider environmentInfoProvider,
			IAutoUpdateManager autoUpdaterManager,
			ILocalizationManager localizationManager,
			IConnectionHealthChecker connectionHealthChecker,
			ILocalizableViewModelHelper localizableViewModelHelper,
			I18n i18n)
		{
			this.preferencesDataStorage = preferencesDataStorage;
			this.uriNavigator = uriNavigator;
			this.autoUpdaterManager = autoUpdaterManager;
			this.localizationManager = localizationManager;
			this.connectionHealthChecker = connectionHealthChecker;
			this.localizableViewModelHelper = localizableViewModelHelper;
			this.environmentInfoProvider = environmentInfoProvider;
			systemDefaultLanguageItem = new SystemDefaultLanguageItemViewModel(localizableViewModelHelper, i18n.SystemDefault);

			// Each handler only pushes a value into a property, and the setters ignore unchanged
			// values, so repeated events raise no extra notifications. Nothing here ever resets
			// IsUpdateDownloaded or IsUpdateInstalled to false.
			subscriptions = new List<IDisposable>
			{
				autoUpdaterManager.UpdatesDownloadedStream.Subscribe(_ => IsUpdateDownloaded = true),
				autoUpdaterManager.UpdatesInstalledStream.Subscribe(_ => IsUpdateInstalled = true),
				autoUpdaterManager.IsUpdateInProgressChanged.Subscribe(updateInProgress => IsUpdateInProgress = updateInProgress),
				autoUpdaterManager.UpdateProgress.Subscribe(HandleUpdateProgress)
			};
		}

		public abstract bool IsCheckForUpdatesEnabled { get; }

		public ApplicationUpdateEventType UpdateCurrentStep
		{
			get { return updateCurrentStep; }

			protected set
			{
				if (value == updateCurrentStep)
				{
					return;
				}

				updateCurrentStep = value;
				NotifyOfPropertyChange(() => UpdateCurrentStep);
			}
		}

		public double UpdateCurrentProgressValue
		{
			get { return updateCurrentProgressValue; }

			protected set
			{
				// Exact comparison, so any change in the progress value, however small, raises a
				// notification.
				if (value == updateCurrentProgressValue)
				{
					return;
				}

				updateCurrentProgressValue = value;
				NotifyOfPropertyChange(() => UpdateCurrentProgressValue);
			}
		}

		public bool IsUpdateInProgress
		{
			get { return isUpdateInProgress; }

			private set
			{
				if (value == isUpdateInProgress)
				{
					return;
				}

				isUpdateInProgress = value;
				NotifyOfPropertyChange(() => IsUpdateInProgress);
				// IsManualUpdatePossible is computed from this flag, so its binding must be
				// refreshed as well.
				NotifyOfPropertyChange(() => IsManualUpdatePossible);
			}
		}

		public string Version => environmentInfoProvider.AppVersion ?? Unknown;

		public string ValidUntil
		{
			get
			{
				var userAccount = preferencesDataStorage.UserAccount;

				// The date is formatted with the current culture on every read, which is why a
				// language change and Initialize re-notify this property.
				return userAccount.EffectiveLicenseInformation
					.ValidUntilDateTime()
					.ToCultureVariantString(localizationManager.CurrentCulture);
			}
		}

		public string AccountEmail
		{
			get { return accountEmail; }

			private set
			{
				if (value == accountEmail)
				{
					return;
				}

				accountEmail = value;
				NotifyOfPropertyChange(() => AccountEmail);
			}
		}

		public string License
		{
			get { return license; }

			private set
			{
				if (value == license)
				{
					return;
				}

				license = value;
				NotifyOfPropertyChange(() => License);
			}
		}

		public ReadOnlyObservableCollection<ILanguageItemViewModel> LanguageItems { get; private set; }

		public ILanguageItemViewModel SelectedLanguage
		{
			get { return selectedLanguage; }

			set
			{
				// Choosing the item already selected does nothing. Otherwise the language is
				// switched before the field is stored, and ValidUntil is re-notified because its
				// date text depends on the new culture.
				if (Equals(value, selectedLanguage))
				{
					return;
				}

				localizationManager.ChangeLanguage(value.CultureInfo);
				selectedLanguage = value;
				NotifyOfPropertyChange(() => SelectedLanguage);
				NotifyOfPropertyChange(() => ValidUntil);
			}
		}

		public bool IsUpdateDownloaded
		{
			get { return isUpdateDownloaded; }

			private set
			{
				if (isUpdateDownloaded == value)
				{
					return;
				}

				isUpdateDownloaded = value;
				NotifyOfPropertyChange(() => IsUpdateDownloaded);
				NotifyOfPropertyChange(() => IsManualUpdatePossible);
			}
		}

		public bool IsUpdateInstalled
		{
			get { return isUpdateInstalled; }

			private set
			{
				if (isUpdateInstalled == value)
				{
					return;
				}

				isUpdateInstalled = value;
				NotifyOfPropertyChange(() => IsUpdateInstalled);
			}
		}

		/// <summary>
		/// True only when an update is downloaded and none is running. For example, downloaded and
		/// in progress gives false, and downloaded and idle gives true.
		/// </summary>
		public bool IsManualUpdatePossible => IsUpdateDownloaded && !IsUpdateInProgress;

		public void Initialize()
		{
			var userAccount = preferencesDataStorage.UserAccount;
			// A null account or an empty email both show Unknown.
			AccountEmail = string.IsNullOrEmpty(userAccount?.Email) ? Unknown : userAccount.Email;
			UpdateLicenseText(userAccount);
			NotifyOfPropertyChange(() => ValidUntil);

			// Each supported culture becomes one item, with the system-default item appended last.
			// The list is wrapped read-only so bound views cannot change it.
			var availableLanguageItems = localizationManager.SupportedCultures.Select(p => new LanguageItemViewModel(p))
				.ToList<ILanguageItemViewModel>();

			availableLanguageItems.Add(systemDefaultLanguageItem);
			LanguageItems = new ReadOnlyObservableCollection<ILanguageItemViewModel>(new BindableCollection<ILanguageItemViewModel>(availableLanguageItems));

			// Must come after LanguageItems is built, because the lookup searches that collection.
			UpdateSelectedLanguage(preferencesDataStorage.SelectedCulture);
		}

		public abstract string GetLicenseName(UserAccount userAccount);

		public abstract void NavigateToSyncedPrezis();

		public void NavigateToAccountAndEmailSettings()
		{
			uriNavigator.TryNavigateToAccountAndEmailSettings();
		}

		public abstract void NavigateToLearnCenterForLorvino();
		public abstract void NavigateToApplicationKnowledgebase();
		public abstract void NavigateToContactSupport();

		public async Task CheckForUpdatesAsync()
		{
			// The settings page is passed as the origin. Progress comes back through the
			// UpdateProgress stream into HandleUpdateProgress.
			await autoUpdaterManager.StartManualUpdateProcessAsync(UpdateStartedFrom.SettingsPage);
		}

		protected abstract void HandleUpdateProgress(ApplicationUpdateProgress progress);

		public void NavigateToTermsOfUse()
		{
			uriNavigator.TryNavigateToDesktopEULA();
		}

		public virtual void Dispose()
		{
			localizableViewModelHelper.Dispose();
			// Cleared after disposing so a repeated Dispose finds nothing left to release.
			subscriptions.DisposeAll();
			subscriptions.Clear();
		}

		private void UpdateSelectedLanguage(CultureInfo newCulture)
		{
			// Items are matched on the two-letter language name only. A stored en-GB therefore
			// picks the first item whose language is en, whatever its region. A null stored
			// culture selects the system-default item.
			SelectedLanguage =
				newCulture !=
				null
					? LanguageItems.FirstOrDefault(
						p => p.CultureInfo.TwoLetterISOLanguageName == newCulture.TwoLetterISOLanguageName)
					: systemDefaultLanguageItem;
		}

		protected void UpdateLicenseText(UserAccount userAccount)
		{
			// Protected so subclasses can refresh the license text when the account changes.
			License = GetLicenseName(userAccount);
		}
	}
}
