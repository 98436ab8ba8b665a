/*
 * Specializes the home screen conductor. It registers the join-presentation page next to the
 * inherited pages and reports whether that page is the active one. A second click on the synced or
 * local node that is already selected opens or closes the sidebar instead of selecting the node
 * again. Whether the synced node counts as selected also depends on the filter list and the
 * sidebar, so a filter change raises that property again for bindings. Feedback is always offered,
 * and it opens a dialog through the core dialog displayer.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using NorbeTia.Interfaces;
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Common.Interfaces.Platform;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.ViewModels
{
    public class CoreHomeViewModel : HomeViewModel
    {
        private readonly ICoreDialogDisplayer dialogDisplayer;
        private readonly IJoinPresentationViewModel joinPresentationViewModel;

        public CoreHomeViewModel(IDefaultContentViewModel defaultContentViewModel, IUserAuthenticator userAuthenticator, IConnectionHealthChecker connectionHealthChecker, IAutoUpdaterManager autoUpdaterManager, IStructuredLogging structuredLogging, IUriNavigator uriNavigator, ITranslationManager translationManager, ILorvinoStore lorvinoStore, ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager, ILorvinoFilterProvider lorvinoFilterProvider, ISearchTextProvider searchTextProvider, ILorvinoFilterListViewModel lorvinoFiterListViewModel, ICoreDialogDisplayer dialogDisplayer, ISettingsViewModel settingsViewModel, IPreferencesDataStorage preferencesDataStorage, IJoinPresentationViewModel joinPresentationViewModel, ISyncManager syncManager, IProductCapabilities productCapabilities)
            : base(defaultContentViewModel, userAuthenticator, structuredLogging, uriNavigator, lorvinoStore, lorvinoDescriptorSyncManager, lorvinoFilterProvider, searchTextProvider, lorvinoFiterListViewModel, settingsViewModel, preferencesDataStorage, syncManager, productCapabilities)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.joinPresentationViewModel = joinPresentationViewModel;

            // The indexer assignment adds the page to the inherited page map, or replaces an entry
            // already stored under that key, so page lookups and ActivateViewModel can reach it.
            viewModels[HomePages.JoinRemotePresentation] = joinPresentationViewModel;
        }

        public override bool IsSyncedPrezisNodeSelected
        {
            // Narrows the base result: while a filter is selected and the sidebar is open, the
            // synced node does not count as selected. For example, with the base returning true, a
            // filter chosen and the sidebar open, this gives false; closing the sidebar makes it
            // true again.
            get { return base.IsSyncedPrezisNodeSelected && (Filters.SelectedFilter == null || !IsSidebarOpen); }
        }

        public override bool IsJoinPresentationSelected
        {
            // Compares against the conductor's active item by reference, so it is true only while
            // this exact instance is shown.
            get { return ActiveItem == joinPresentationViewModel; }
        }

        public override bool IsFeedbackVisible
        {
            get { return true; }
        }

        public void ShowJoinPresentation()
        {
            ActivateViewModel(joinPresentationViewModel);
        }

        protected override void NotifyActivatedViewModelChanged()
        {
            base.NotifyActivatedViewModelChanged();
            // Raised after the base notification because the join page is not among the properties
            // the base refreshes.
            NotifyOfPropertyChange(() => IsJoinPresentationSelected);
        }

        public async Task GiveFeedbackAsync()
        {
            await dialogDisplayer.ShowFeedbackDialogAsync();
        }

        public override void SyncedPrezisSelected()
        {
            // Uses the narrowed getter above, so with a filter selected and the sidebar open the
            // click goes to the base selection instead of toggling the sidebar.
            if (IsSyncedPrezisNodeSelected)
            {
                ToggleSidebar();
            }
            else
            {
                base.SyncedPrezisSelected();
            }
        }

        public override void LocalPrezisSelected()
        {
            // Same pattern as the synced node: clicking the node that is already shown opens or
            // closes the sidebar.
            if (IsLocalPrezisNodeSelected)
            {
                ToggleSidebar();
            }
            else
            {
                base.LocalPrezisSelected();
            }
        }

        protected override void HandleSelectedFilterChanged(ILorvinoFilterViewModel filter)
        {
            base.HandleSelectedFilterChanged(filter);
            // The synced-node getter reads Filters.SelectedFilter, so any filter change can flip
            // its value and bindings must be told.
            NotifyOfPropertyChange(() => IsSyncedPrezisNodeSelected);
        }
    }
}
