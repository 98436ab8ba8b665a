/*
 * Runs the home screen as a conductor that switches the active page between the default content
 * view model (the presentation list) and the settings view model. It keeps sidebar, list-view,
 * filter, count and capability properties in step for UI bindings. The constructor fills the page
 * map and subscribes to download, login, sync, capability, filter-provider and settings streams,
 * then calls InitializeFilters, which activates the list page and gives the filter provider its
 * list-view, selected-filter and search-text streams. Counts are recomputed from the store on list
 * download, login and when sync starts. Activating any page other than the list clears the
 * selected filter after a short delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class HomeViewModel : ConductorOneActivateBase<HomePages>, IHomeViewModel
    {
        /// <summary>
        /// Delay that ResetFilter waits before clearing the selected filter once a non-default page
        /// has been activated.
        /// </summary>
        private static readonly TimeSpan WaitBeforeClearFilterTimeSpan = TimeSpan.FromMilliseconds(500);

        private readonly IDefaultContentViewModel defaultContentViewModel;
        private readonly IUserAuthenticator userAuthenticator;
        private readonly IStructuredLogging structuredLogging;
        private readonly IUriNavigator uriNavigator;
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly ISearchTextProvider searchTextProvider;
        private readonly ISettingsViewModel settingsViewModel;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IProductCapabilities productCapabilities;
        /// <summary>
        /// GetViewModels returns this same dictionary to the conductor base; the constructor
        /// registers only the LorvinoList and Settings pages.
        /// </summary>
        protected readonly Dictionary<HomePages, IConductorItemViewModel> viewModels;

        private bool isWaitingForLogout;
        private bool isSidebarOpen;
        /// <summary>
        /// Holds every subscription made in the constructor and in InitializeFilters; Dispose
        /// disposes them and empties the list.
        /// </summary>
        private readonly List<IDisposable> subscriptions;
        private int syncedLorvinoCount;
        private int ownedSyncedLorvinoCount;
        private int sharedSyncedLorvinoCount;
        private int localLorvinoCount;
        private LorvinoListView lorvinoListView;
        private bool isUploadBlocked;
        private LorvinoCreationPlacement lorvinoCreationPlacement;
        /// <summary>
        /// Both creation flags start true; only IsCreatingLorvinoAvailable is later written by a
        /// capability stream.
        /// </summary>
        private bool isCreatingLorvinoEnabled = true;
        private bool isCreatingLorvinoAvailable = true;

        // ReSharper disable once TooManyDependencies
        public HomeViewModel(IDefaultContentViewModel defaultContentViewModel,
            IUserAuthenticator userAuthenticator,
            IStructuredLogging structuredLogging,
            IUriNavigator uriNavigator,
            ILorvinoStore lorvinoStore,
            ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager,
            ILorvinoFilterProvider lorvinoFilterProvider,
            ISearchTextProvider searchTextProvider,
            ILorvinoFilterListViewModel lorvinoFilterListViewModel,
            ISettingsViewModel settingsViewModel,
            IPreferencesDataStorage preferencesDataStorage,
            ISyncManager syncManager,
            IProductCapabilities productCapabilities)
        {
            this.userAuthenticator = userAuthenticator;
            this.structuredLogging = structuredLogging;
            this.uriNavigator = uriNavigator;
            this.lorvinoStore = lorvinoStore;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.searchTextProvider = searchTextProvider;
            this.defaultContentViewModel = defaultContentViewModel;
            this.settingsViewModel = settingsViewModel;
            this.preferencesDataStorage = preferencesDataStorage;
            this.productCapabilities = productCapabilities;
            this.viewModels = new Dictionary<HomePages, IConductorItemViewModel>
            {
                { HomePages.LorvinoList, defaultContentViewModel },
                { HomePages.Settings, settingsViewModel },
            };
            // The field already defaults to false, so the setter returns early here and raises no
            // notification.
            IsSidebarOpen = false;
            // UpdateLorvinoCount is hooked to list downloads, to authentication results filtered
            // to UserLoggedIn, and to sync status filtered to true. The other entries copy
            // capability and filter-provider values into properties and re-raise settings'
            // IsManualUpdatePossible changes as this object's own.
            this.subscriptions = new List<IDisposable>
            {
                lorvinoDescriptorSyncManager.LorvinoListDownloaded.Subscribe(_ => this.UpdateLorvinoCount()),
                userAuthenticator.AuthenticationResultCachedStream.PerformActionWhen(user => user.AuthenticationEvent == AuthenticationEvent.UserLoggedIn, UpdateLorvinoCount),
                productCapabilities.IsUploadBlockedChanged.Subscribe(isUploadBlocked => IsUploadBlocked = isUploadBlocked),
                productCapabilities.IsLorvinoCreationEnabledChanged.Subscribe(lorvinoCreationEnabled => this.IsCreatingLorvinoAvailable = lorvinoCreationEnabled),
                lorvinoFilterProvider.Subscribe(filter => this.LorvinoCreationPlacement = filter.LorvinoCreationPlacement),
                syncManager.SyncStatusChanged.PerformActionWhen(isSyncing => isSyncing, UpdateLorvinoCount),
                settingsViewModel.OnPropertyChanges(p => p.IsManualUpdatePossible).NotifyPropertyChanges(this, () => IsManualUpdatePossible)
            };
            // Filters and subscriptions must both exist before InitializeFilters runs, because it
            // reads Filters.SelectedFilter and adds to subscriptions.
            this.Filters = lorvinoFilterListViewModel;
            this.InitializeFilters();
        }

        /// <summary>
        /// The node-selection flags and IsFilterListVisible are re-announced on each change;
        /// IsFilterListVisible simply mirrors this value.
        /// </summary>
        public bool IsSidebarOpen
        {
            get { return this.isSidebarOpen; }
            protected set
            {
                if (value == this.isSidebarOpen) { return; }

                this.isSidebarOpen = value;
                this.NotifyOfPropertyChange();

                NotifyOfPropertyChange(() => IsSyncedPrezisNodeSelected);
                NotifyOfPropertyChange(() => IsLocalPrezisNodeSelected);
                NotifyOfPropertyChange(() => IsFilterListVisible);
            }
        }

        /// <summary>
        /// Each get calls OnPropertyChanges again rather than returning a stored stream.
        /// </summary>
        public IObservable<bool> IsSidebarOpenObservable
        {
            get { return this.OnPropertyChanges(x => x.IsSidebarOpen); }
        }

        /// <summary>
        /// LogoutAsync sets this for the duration of the authenticator call, and a second
        /// LogoutAsync made while it is true returns at once.
        /// </summary>
        public bool IsWaitingForLogout
        {
            get { return this.isWaitingForLogout; }
            set
            {
                if (value == this.isWaitingForLogout) { return; }

                this.isWaitingForLogout = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// It has no setter; its change notifications come from the settings subscription set up in
        /// the constructor.
        /// </summary>
        public bool IsManualUpdatePossible
        {
            get { return this.settingsViewModel.IsManualUpdatePossible; }
        }

        /// <summary>
        /// UpdateLorvinoCount writes this and the other three counts; assigning an equal value
        /// raises no notification.
        /// </summary>
        public int SyncedLorvinoCount
        {
            get { return this.syncedLorvinoCount; }
            set
            {
                if (value == this.syncedLorvinoCount)
                {
                    return;
                }

                this.syncedLorvinoCount = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Always derived in UpdateLorvinoCount as SyncedLorvinoCount minus
        /// SharedSyncedLorvinoCount.
        /// </summary>
        public int OwnedSyncedLorvinoCount
        {
            get { return this.ownedSyncedLorvinoCount; }
            set
            {
                if (value == this.ownedSyncedLorvinoCount)
                {
                    return;
                }

                this.ownedSyncedLorvinoCount = value;
                this.NotifyOfPropertyChange();
            }
        }

        public int SharedSyncedLorvinoCount
        {
            get { return this.sharedSyncedLorvinoCount; }
            set
            {
                if (value == this.sharedSyncedLorvinoCount)
                {
                    return;
                }

                this.sharedSyncedLorvinoCount = value;
                this.NotifyOfPropertyChange();
            }
        }

        public int LocalLorvinoCount
        {
            get { return this.localLorvinoCount; }
            set
            {
                if (value == this.localLorvinoCount)
                {
                    return;
                }

                this.localLorvinoCount = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// InitializeFilters passes changes of this property to the filter provider. Each change
        /// also re-announces the two node-selection flags.
        /// </summary>
        public LorvinoListView LorvinoListView
        {
            get { return this.lorvinoListView; }
            set
            {
                if (value == this.lorvinoListView)
                {
                    return;
                }

                this.lorvinoListView = value;
                this.NotifyOfPropertyChange();

                NotifyOfPropertyChange(() => IsSyncedPrezisNodeSelected);
                NotifyOfPropertyChange(() => IsLocalPrezisNodeSelected);
            }
        }

        /// <summary>
        /// Written from each filter the filter provider emits, via the constructor subscription.
        /// </summary>
        public LorvinoCreationPlacement LorvinoCreationPlacement
        {
            get { return this.lorvinoCreationPlacement; }
            set
            {
                if (value == this.lorvinoCreationPlacement)
                {
                    return;
                }

                this.lorvinoCreationPlacement = value;
                this.NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Needs both conditions: while settings is active this is false even if LorvinoListView is
        /// SyncedPrezis.
        /// </summary>
        public virtual bool IsSyncedPrezisNodeSelected
        {
            get { return !IsDefaultContentViewModelDeactivated && this.LorvinoListView == LorvinoListView.SyncedPrezis; }
        }

        public virtual bool IsLocalPrezisNodeSelected
        {
            get { return !IsDefaultContentViewModelDeactivated && this.LorvinoListView == LorvinoListView.LocalPrezis; }
        }

        /// <summary>
        /// Compares by reference against the injected settings view model.
        /// </summary>
        public virtual bool IsSettingsSelected
        {
            get { return ActiveItem == this.settingsViewModel; }
        }

        public bool IsFilterListVisible
        {
            get { return this.IsSidebarOpen; }
        }

        public ILorvinoFilterListViewModel Filters { get; }
        /// <summary>
        /// True whenever ActiveItem is anything other than the default content, including null.
        /// </summary>
        public virtual bool IsDefaultContentViewModelDeactivated
        {
            get
            {
                return !(ActiveItem == this.defaultContentViewModel);
            }
        }

        /// <summary>
        /// The list page is activated before the provider is initialized. Each stream passed in is
        /// prefixed with its current value, or an empty search text, so the provider starts with a
        /// full set of inputs without waiting for a change. It is called from the constructor, and
        /// each further call adds another UpdateFilter subscription. The returned value is 0.
        /// </summary>
        public virtual int InitializeFilters()
        {
            ActivateDefaultContentViewModel();

            this.lorvinoFilterProvider.Initialize(this,
                this.OnPropertyChanges(x => x.LorvinoListView).StartWith(this.LorvinoListView),
                this.Filters.OnPropertyChanges(x => x.SelectedFilter).StartWith(this.Filters.SelectedFilter),
                this.searchTextProvider.SearchTextChanged.StartWith(string.Empty));

            this.subscriptions.Add(this.Filters.OnPropertyChanges(x => x.SelectedFilter).Subscribe(UpdateFilter));

            return 0;
        }
        /// <summary>
        /// A non-null filter moves to the list page and the synced view and clears the search text.
        /// A null filter, as set by ShowSyncedPrezis, ShowLocalPrezis or ResetFilter, only
        /// re-announces the synced flag, so the view chosen by those methods stays in place.
        /// </summary>
        public virtual void UpdateFilter(ILorvinoFilterViewModel filter)
        {
            if (filter != null)
            {
                ActivateDefaultContentViewModel();
                LorvinoListView = LorvinoListView.SyncedPrezis;
                this.searchTextProvider.ClearSearch();
            }
            NotifyOfPropertyChange(() => IsSyncedPrezisNodeSelected);
        }

        public virtual void ToggleSidebar()
        {
            IsSidebarOpen = !IsSidebarOpen;
        }

        public bool IsUploadBlocked
        {
            get
            {
                return this.isUploadBlocked;
            }
            set
            {
                if (value == this.isUploadBlocked) { return; }

                this.isUploadBlocked = value;
                this.NotifyOfPropertyChange();
                this.NotifyOfPropertyChange(() => this.IsJoinRemotePresentationSupported);
            }
        }

        /// <summary>
        /// Requires the JoinRemotePresentation page to report support and uploads not to be
        /// blocked; the IsUploadBlocked setter re-announces this value.
        /// </summary>
        public bool IsJoinRemotePresentationSupported
        {
            get { return this[HomePages.JoinRemotePresentation].IsSupported && !this.IsUploadBlocked; }
        }

        public virtual bool IsFeedbackVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Nothing in this class writes this value; it changes only through its public setter.
        /// </summary>
        public bool IsCreatingLorvinoEnabled
        {
            get
            {
                return this.isCreatingLorvinoEnabled;
            }
            set
            {
                if (value == this.isCreatingLorvinoEnabled) { return; }

                this.isCreatingLorvinoEnabled = value;
                this.NotifyOfPropertyChange();
            }
        }

        public bool IsCreatingLorvinoAvailable
        {
            get
            {
                return this.isCreatingLorvinoAvailable;
            }
            set
            {
                if (value == this.isCreatingLorvinoAvailable) { return; }

                this.isCreatingLorvinoAvailable = value;
                this.NotifyOfPropertyChange();
            }
        }

        public virtual bool IsJoinPresentationSelected
        {
            get { return false; }
        }

        /// <summary>
        /// The starting list view is chosen before settings and content are initialized. Only the
        /// content initialization is awaited.
        /// </summary>
        public async Task Initialize()
        {
            this.ShowDefaultPrezisView();
            this.settingsViewModel.Initialize();

            await this.defaultContentViewModel.Initialize();
        }

        public virtual void CloseSidebar()
        {
            if (this.isSidebarOpen)
            {
                ToggleSidebar();
            }
        }

        /// <summary>
        /// If the authenticator call throws, the steps after it do not run, so IsWaitingForLogout
        /// stays true and later calls return early.
        /// </summary>
        public async Task LogoutAsync()
        {
            if (this.IsWaitingForLogout)
            {
                return;
            }

            this.structuredLogging.Log(ActionLogFieldValues.ToggleState, ObjectLogFieldValues.Logout, TriggerLogFieldValues.Click);
            this.IsWaitingForLogout = true;
            // A logout asked for by the user is no session expiry.
            await this.userAuthenticator.LogoutAsync(isSessionExpired: false);
            // After logout the list page is made active again in case settings was showing.
            this.ActivateDefaultContentViewModel();
            this.IsWaitingForLogout = false;
        }

        public virtual void SyncedPrezisSelected()
        {
            ShowSyncedPrezis();
        }

        /// <summary>
        /// The filter is cleared first, so the resulting UpdateFilter call gets null and does not
        /// switch the view. The view is then set, the search text cleared and the list page
        /// activated.
        /// </summary>
        public virtual void ShowSyncedPrezis()
        {
            Filters.SelectedFilter = null;
            LorvinoListView = LorvinoListView.SyncedPrezis;
            this.searchTextProvider.ClearSearch();
            this.ActivateDefaultContentViewModel();
        }

        public virtual void LocalPrezisSelected()
        {
            ShowLocalPrezis();
        }

        /// <summary>
        /// Same order as ShowSyncedPrezis, so the local view set here is not replaced with the
        /// synced view by UpdateFilter.
        /// </summary>
        public virtual void ShowLocalPrezis()
        {
            Filters.SelectedFilter = null;
            LorvinoListView = LorvinoListView.LocalPrezis;
            this.searchTextProvider.ClearSearch();
            this.ActivateDefaultContentViewModel();
        }

        /// <summary>
        /// With uploads blocked the starting view is the local list; otherwise it is the synced
        /// list.
        /// </summary>
        private void ShowDefaultPrezisView()
        {
            if (IsUploadBlocked)
            {
                ShowLocalPrezis();
            }
            else
            {
                ShowSyncedPrezis();
            }
        }

        /// <summary>
        /// Subscriptions are disposed and removed before the filter list, filter provider and both
        /// child view models are disposed.
        /// </summary>
        public virtual void Dispose()
        {
            this.subscriptions.DisposeAll();
            this.subscriptions.Clear();
            this.Filters.Dispose();
            this.lorvinoFilterProvider.Dispose();
            this.defaultContentViewModel.Dispose();
            this.settingsViewModel.Dispose();
        }

        public void ShowSettings()
        {
            ActivateViewModel(this.settingsViewModel);
        }

        public void ActivateDefaultContentViewModel()
        {
            ActivateViewModel(this.defaultContentViewModel);
        }

        /// <summary>
        /// Does nothing while the list page is active. Otherwise it goes through
        /// ShowDefaultPrezisView, which shows the local list when uploads are blocked. The extra
        /// activation afterwards changes nothing, because ActivateViewModel skips an item that is
        /// already active.
        /// </summary>
        public void SwitchToSyncedPrezisIfNotDefaultContentIsActive()
        {
            if (!this.IsDefaultContentViewModelDeactivated)
            {
                return;
            }

            this.ShowDefaultPrezisView();
            ActivateDefaultContentViewModel();
        }

        /// <summary>
        /// Example: 10 descriptors, of which 3 are local, 2 are non-local with the template chooser
        /// visible, and 5 are synced, 2 of those with an OwnerId other than the stored user's. The
        /// result is Synced 5, Shared 2, Owned 3 and Local 3. Template descriptors fall into none
        /// of the counts.
        /// </summary>
        public virtual void UpdateLorvinoCount()
        {
            var prezis = this.lorvinoStore.LorvinoDescriptorsClone;
            var localLorvinoCount = prezis.Count(x => x.IsLocal());
            var templateLorvinoCount = prezis.Count(x => !x.IsLocal() && x.IsTemplateChooserVisible);
            // With no stored account the id is null. Every synced descriptor with a non-null owner
            // then counts as shared.
            var preferredUserId = this.preferencesDataStorage.UserAccount?.UserId;
            // Only synced descriptors count: local and template ones are left out, as in
            // SyncedLorvinoCount.
            var sharedLorvinoCount = prezis.Count(x => !x.IsLocal() && !x.IsTemplateChooserVisible && x.OwnerId != preferredUserId);

            // SyncedLorvinoCount must be assigned before OwnedSyncedLorvinoCount, because that
            // line reads the property back.
            SyncedLorvinoCount = prezis.Count - localLorvinoCount - templateLorvinoCount;
            SharedSyncedLorvinoCount = sharedLorvinoCount;
            OwnedSyncedLorvinoCount = SyncedLorvinoCount - sharedLorvinoCount;
            LocalLorvinoCount = localLorvinoCount;
        }

        /// <summary>
        /// The reference check stops an already active item from being activated again and its
        /// flags from being re-announced.
        /// </summary>
        protected virtual void ActivateViewModel(IConductorItemViewModel viewModel)
        {
            if (ActiveItem != viewModel)
            {
                ActivateItem(viewModel);
                NotifyActivatedViewModelChanged();
            }
        }

        /// <summary>
        /// These flags depend on ActiveItem and have no setters of their own, so their changes are
        /// raised here after each activation.
        /// </summary>
        protected virtual void NotifyActivatedViewModelChanged()
        {
            NotifyOfPropertyChange(() => IsSyncedPrezisNodeSelected);
            NotifyOfPropertyChange(() => IsLocalPrezisNodeSelected);
            NotifyOfPropertyChange(() => IsSettingsSelected);
            NotifyOfPropertyChange(() => IsDefaultContentViewModelDeactivated);
        }

        protected override IDictionary<HomePages, IConductorItemViewModel> GetViewModels()
        {
            return this.viewModels;
        }

        /// <summary>
        /// Only successful activations go on to the filter reset; after a failed one the selected
        /// filter stays.
        /// </summary>
        protected override void OnActivationProcessed(IConductorItemViewModel item, bool success)
        {
            base.OnActivationProcessed(item, success);

            if (success)
            {
                AfterActivationProcessed(item);
            }
        }

        /// <summary>
        /// Any page other than the default content, for example settings, schedules a filter reset.
        /// </summary>
        protected virtual void AfterActivationProcessed(IConductorItemViewModel item)
        {
            if (!this.IsDefaultViewModel(item))
            {
                ResetFilter();
            }
        }

        protected bool IsDefaultViewModel(IConductorItemViewModel item)
        {
            return item == this.defaultContentViewModel;
        }

        /// <summary>
        /// Observable.Timer fires once after the delay on Rx's default scheduler. The null it
        /// assigns reaches UpdateFilter through the SelectedFilter subscription. This subscription
        /// is not stored in subscriptions, so Dispose does not cancel it.
        /// </summary>
        protected void ResetFilter()
        {
            Observable.Timer(WaitBeforeClearFilterTimeSpan).Subscribe(_ => this.Filters.SelectedFilter = null);
        }

        protected virtual void HandleSelectedFilterChanged(ILorvinoFilterViewModel filter)
        {
            if (filter != null)
            {
                ActivateDefaultContentViewModel();
                LorvinoListView = LorvinoListView.SyncedPrezis;
                this.searchTextProvider.ClearSearch();
            }
        }
    }
}
