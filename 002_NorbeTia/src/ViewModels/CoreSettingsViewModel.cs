using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.ViewModels
{
    /// <summary>
    /// Settings that swap the help labels and links for this app's own translations and
    /// destinations.
    /// </summary>
    public class CoreSettingsViewModel : SettingsViewModel
    {
        private readonly IUriNavigator uriNavigator;
        private readonly ITranslationManager translationManager;

        public CoreSettingsViewModel(IPreferencesDataStorage preferencesDataStorage, IUriNavigator uriNavigator, IEnvironmentInfoProvider environmentInfoProvider, IAutoUpdaterManager autoUpdaterManager, ILocalizationManager localizationManager, ITranslationManager translationManager, IConnectionHealthChecker connectionHealthChecker)
            : base(preferencesDataStorage, uriNavigator, environmentInfoProvider, autoUpdaterManager, localizationManager, translationManager, connectionHealthChecker)
        {
            this.uriNavigator = uriNavigator;
            this.translationManager = translationManager;
        }

        public override string LorvinoAppNameWithVersionFormat
        {
            // This is a translation key that yields a format string. The version is substituted by
            // whatever consumes this property.
            get { return translationManager.GetTranslation("LorvinoAppNameWithVersionFormat"); }
        }

        public override string LearnCenterForLorvinoLabel
        {
            get { return translationManager.GetTranslation("LearnCenterForLorvino"); }
        }

        public override string KnowledgeBaseForLabel
        {
            get { return translationManager.GetTranslation("KnowledgeBaseForLorvinoForWindows"); }
        }

        /// <summary>
        /// The Try* navigations are used here, so their return values are ignored and a failed
        /// navigation does not stop the settings flow.
        /// </summary>
        public override void NavigateToApplicationKnowledgebase()
        {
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
    }
}
