/*
 * Declares the settings screen contract: read-only account, license and version text, a language
 * chosen from a list, update checking, and navigation to account, help, support and terms pages.
 */
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ISettingsViewModel : IConductorItemViewModel, IApplicationUpdateStatus, System.IDisposable
    {
        string ValidUntil { get; }
        string AccountEmail { get; }
        string License { get; }
        string Version { get; }
        /// <summary>
        /// Read-only wrapper, so consumers see changes to the language list but cannot add or
        /// remove items.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyObservableCollection<ILanguageItemViewModel> LanguageItems { get; }
        ILanguageItemViewModel SelectedLanguage { get; set; }
        bool IsManualUpdatePossible { get; }

        void Initialize();

        void NavigateToAccountAndEmailSettings();
        void NavigateToSyncedPrezis();
        void NavigateToLearnCenterForLorvino();
        void NavigateToApplicationKnowledgebase();
        void NavigateToContactSupport();

        Task CheckForUpdatesAsync();

        void NavigateToTermsOfUse();
    }
}
