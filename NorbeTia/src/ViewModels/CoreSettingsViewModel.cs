/*
 * Specializes the settings page. Three labels are read from the translation manager on each
 * access. The help, learn-center and support links go to the URI navigator, and the
 * synced-presentations link asks the filter provider to show that view. The page also names the
 * account's licence, with a fallback, and copies updater progress into the step and value
 * properties.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models.Platform;

namespace NorbeTia.ViewModels
{
    public class CoreSettingsViewModel : SettingsViewModel
    {
        private readonly IUriNavigator uriNavigator;
        private readonly ITranslationManager translationManager;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;

        public CoreSettingsViewModel(IPreferencesDataStorage preferencesDataStorage, IUriNavigator uriNavigator, IEnvironmentInfoProvider environmentInfoProvider, IAutoUpdateManager autoUpdaterManager, ILocalizationManager localizationManager, ITranslationManager translationManager, IConnectionHealthChecker connectionHealthChecker, ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, ILorvinoFilterProvider lorvinoFilterProvider)
            : base(preferencesDataStorage, uriNavigator, environmentInfoProvider, autoUpdaterManager, localizationManager, connectionHealthChecker, localizableViewModelHelper, i18n)
        {
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.uriNavigator = uriNavigator;
            this.translationManager = translationManager;
        }

        public virtual string LorvinoAppNameWithVersionFormat
        {
            // Looked up by key on every read, so a language change appears the next time the
            // binding reads the label.
            get { return translationManager.GetTranslation("LorvinoAppNameWithVersionFormat"); }
        }

        public virtual string LearnCenterForLorvinoLabel
        {
            get { return translationManager.GetTranslation("LearnCenterForLorvino"); }
        }

        public virtual string KnowledgeBaseForLabel
        {
            get { return translationManager.GetTranslation("KnowledgeBaseForLorvinoForWindows"); }
        }

        public override void NavigateToApplicationKnowledgebase()
        {
            // The result of the Try call is dropped, so a failed navigation leaves the page
            // unchanged and reports nothing.
            uriNavigator.TryNavigateToLorvinoForWindowsHelp();
        }

        public override void NavigateToLearnCenterForLorvino()
        {
            uriNavigator.TryNavigateToLearnCenterForLorvino();
        }

        public override void NavigateToContactSupport()
        {
            uriNavigator.TryNavigateToContactSupport();
        }

        /// <summary>
        /// Updates are checked for from this page whenever the updater is there to ask.
        /// </summary>
        public override bool IsCheckForUpdatesEnabled => true;

        public override string GetLicenseName(UserAccount userAccount)
        {
            // Falls back to the inherited Unknown text when the account, its effective licence
            // information or the licence name is null.
            return userAccount?.EffectiveLicenseInformation?.LicenseName ?? Unknown;
        }

        public override void NavigateToSyncedPrezis()
        {
            // The settings page does not navigate itself; the filter provider switches the home
            // list to the synced presentations.
            lorvinoFilterProvider.ShowSyncedPrezis();
        }

        protected override void HandleUpdateProgress(ApplicationUpdateProgress progress)
        {
            // Each progress report overwrites both values, so the page shows only the latest step
            // and progress.
            UpdateCurrentStep = progress.EventType;
            UpdateCurrentProgressValue = progress.Progress;
        }
    }
}
