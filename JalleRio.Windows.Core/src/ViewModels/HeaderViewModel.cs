/*
 * Backs the home screen header. It holds the search box text and focus, the selected filter name,
 * the visible Lorvino count text, and the upload-blocked and creation-enabled flags. The filter
 * provider pushes HomeScreenState values into UpdateLorvinoListFilter, which sets the count, the
 * creation placement and the filter label. Two product capability streams feed the upload and
 * creation flags. Focus requests made before the view has loaded are held back until the Loaded
 * command runs. Dispose ends all three subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils.Lorvino;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a separate HeaderViewModel for each import instead of sharing one
    /// instance.
    /// </summary>
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class HeaderViewModel : ScreenBase, IHeaderViewModel, ISearchTextProvider, IUploadBlocked, ILorvinoCountDisplayer
    {
        private readonly IAppDependentI18n appDependentI18n;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IStructuredLogging structuredLogging;
        private readonly IHomeScreenStateProvider homeScreenStateProvider;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly List<IDisposable> subscriptions;

        /// <summary>
        /// focusOnSearchAfterLoaded records a FocusSearchText call made while the view was not
        /// loaded. loaded is set by LoadedCommand and cleared by UnloadedCommand.
        /// </summary>
        private bool focusOnSearchAfterLoaded;
        private bool loaded;

        private I18nString currentLorvinoListFilter;
        private string searchText;
        private bool isSearchTextFocused;
        private int numberOfPrezis;
        private bool isUploadBlocked;
        private LorvinoCreationPlacement lorvinoCreationPlacement;
        /// <summary>
        /// Creation counts as enabled until the capability stream reports false.
        /// </summary>
        private bool isCreatingLorvinoEnabled = true;

        public HeaderViewModel(IAppDependentI18n appDependentI18n, 
                               ILorvinoStore lorvinoStore,
            IStructuredLogging structuredLogging, ISyncStatusViewModel syncStatusViewModel,
                               IHomeScreenStateProvider homeScreenStateProvider,
                               ILorvinoFilterProvider lorvinoFilterProvider, IProductCapabilities productCapabilities)
        {
            this.appDependentI18n = appDependentI18n;
            this.lorvinoStore = lorvinoStore;
            this.structuredLogging = structuredLogging;
            this.homeScreenStateProvider = homeScreenStateProvider;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            SyncStatusViewModel = syncStatusViewModel;

            // The capability callbacks go through the property setters, so a repeated value raises
            // no notification.
            subscriptions = new List<IDisposable>
                            {
                                lorvinoFilterProvider.Subscribe(UpdateLorvinoListFilter),
                                productCapabilities.IsUploadBlockedChanged.Subscribe(isUploadBlocked =>
                                                                                     {
                                                                                         IsUploadBlocked = isUploadBlocked;
                                                                                     }),
                                productCapabilities.IsLorvinoCreationEnabledChanged.Subscribe(lorvinoCreationEnabled =>
                                                                                     {
                                                                                         IsCreatingLorvinoEnabled =
                                                                                             lorvinoCreationEnabled;
                                                                                     })
                            };

            ClearSearchStringCommand = new SimpleCommand(ClearSearch);
        }

        public ISyncStatusViewModel SyncStatusViewModel { get; }

        public System.Windows.Input.ICommand ClearSearchStringCommand { get; private set; }

        public I18nString CurrentLorvinoListFilter
        {
            get { return currentLorvinoListFilter; }
            set
            {
                if (value == currentLorvinoListFilter) return;
                currentLorvinoListFilter = value;
                NotifyOfPropertyChange();
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                // IsSearching is derived from SearchText, so both notifications are raised here.
                // For example, going from "" to "a" raises both; setting "a" again raises neither.
                if (value == searchText) return;
                searchText = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => IsSearching);
            }
        }

        /// <summary>
        /// A null and an empty SearchText both count as not searching, so ClearSearch turns
        /// searching off.
        /// </summary>
        public bool IsSearching { get { return !string.IsNullOrEmpty(SearchText); } }

        public bool IsSearchTextFocused
        {
            get { return isSearchTextFocused; }
            set
            {
                if (isSearchTextFocused == value) return;
                isSearchTextFocused = value;
                NotifyOfPropertyChange();
            }
        }

        public System.Windows.Input.ICommand LoadedCommand
        {
            // Every read of the property builds a new command that runs HanldeLoaded.
            get { return new SimpleCommand(HanldeLoaded); }
        }

        public System.Windows.Input.ICommand UnloadedCommand
        {
            get { return new SimpleCommand(() => { loaded = false; }); }
        }

        public void FocusSearchText()
        {
            // If the view is loaded the focus is applied at once; otherwise it is deferred to
            // HanldeLoaded.
            if (loaded) SetFocusOnSearchText();
            else focusOnSearchAfterLoaded = true;
        }

        private void HanldeLoaded()
        {
            // The flag is reset after focusing, so one deferred request gives focus exactly once.
            if (focusOnSearchAfterLoaded)
            {
                SetFocusOnSearchText();
                focusOnSearchAfterLoaded = false;
            }

            loaded = true;
        }

        private void SetFocusOnSearchText()
        {
            // Focus is pulsed true and then false, giving the view two change notifications per
            // request. Because the setter ignores equal values, leaving it false lets the next
            // request change it again.
            IsSearchTextFocused = true;
            IsSearchTextFocused = false;
        }

        public System.IObservable<string> SearchTextChanged
        {
            get { return this.OnPropertyChanges(x => x.SearchText); }
        }

        public I18nString TextBeforeSearchText
        {
            get
            {
                // The count is read from the provider's current filter, not from NumberOfPrezis. A
                // count of zero selects SearchNoResult. A change notification for this text is
                // raised only when UpdateLorvinoListFilter receives the Search view.
                return
                    lorvinoFilterProvider.CurrentFilter.CurrentlyVisibleLorvinoCount != 0
                        ? appDependentI18n.I18n.SearchForText
                        : appDependentI18n.I18n.SearchNoResult;
            }
        }

        public int NumberOfPrezis
        {
            get { return numberOfPrezis; }
            set
            {
                // There is no equality check here, so every assignment raises both notifications,
                // even for the same count.
                numberOfPrezis = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => NumberOfPrezisText);
            }
        }

        /// <summary>
        /// The singular text is chosen only for exactly 1. For example, 1 gives
        /// NumberOfPrezisOne(1), while 0 and 2 give NumberOfPrezisMore.
        /// </summary>
        public I18nString NumberOfPrezisText => NumberOfPrezis != 1
                                                    ? appDependentI18n.I18n.NumberOfPrezisMore(NumberOfPrezis)
                                                    : appDependentI18n.I18n.NumberOfPrezisOne(NumberOfPrezis);

        public bool IsUploadBlocked
        {
            get { return isUploadBlocked; }
            set
            {
                if (value == isUploadBlocked) return;
                isUploadBlocked = value;
                NotifyOfPropertyChange();
            }
        }

        public LorvinoCreationPlacement LorvinoCreationPlacement
        {
            get { return lorvinoCreationPlacement; }
            set
            {
                if (value == lorvinoCreationPlacement) return;
                lorvinoCreationPlacement = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(() => IsInFolderLabelVisible);
            }
        }

        /// <summary>
        /// True only for the Folder placement. The LorvinoCreationPlacement setter raises its
        /// notification.
        /// </summary>
        public virtual bool IsInFolderLabelVisible => LorvinoCreationPlacement == LorvinoCreationPlacement.Folder;

        public bool IsCreatingLorvinoEnabled
        {
            get { return isCreatingLorvinoEnabled; }
            set
            {
                if (value == isCreatingLorvinoEnabled) return;
                isCreatingLorvinoEnabled = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// The header always reports itself as supported.
        /// </summary>
        public bool IsSupported{get { return true; }}

        public virtual void Dispose()
        {
            subscriptions.DisposeAll();
            subscriptions.Clear();
        }

        public void UserClickedToTheSearchBox()
        {
            // The logged "view" field is read from the provider's current filter at the moment of
            // the click.
            structuredLogging.Create(ActionLogFieldValues.AccessItem, ObjectLogFieldValues.LocalLorvinoListSearchBox, TriggerLogFieldValues.Click)
                .WithField("view", lorvinoFilterProvider.CurrentFilter.LorvinoListView)
                .Log();
        }

        public void ClearSearch()
        {
            SearchText = "";
        }

        public virtual void UpdateLorvinoListFilter(HomeScreenState currentFilter)
        {
            // The count and placement always come from the pushed state. The non-search filter
            // name, however, is fetched from the provider's GetSelectedFilterName, not from
            // currentFilter.
            NumberOfPrezis = currentFilter.CurrentlyVisibleLorvinoCount;
            LorvinoCreationPlacement = currentFilter.LorvinoCreationPlacement;

            // If switching to search, the "current list filter" header should be empty

            if (currentFilter.LorvinoListView == LorvinoListView.Search)
            {
                // In the Search view the label becomes an empty static string.
                // TextBeforeSearchText is re-notified so the view re-reads its count-dependent
                // text.
                CurrentLorvinoListFilter = string.Empty.ToStaticI18nString();
                NotifyOfPropertyChange(() => TextBeforeSearchText);
            }
            else CurrentLorvinoListFilter = lorvinoFilterProvider.GetSelectedFilterName();
        }
    }
}
