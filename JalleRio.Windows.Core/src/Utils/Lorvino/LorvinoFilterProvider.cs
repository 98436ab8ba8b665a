/*
 * Keeps the home screen's current filter and shares it with subscribers. Initialize feeds the list
 * view, filter and search text streams through the state provider's Map, stores each result in
 * CurrentFilter and pushes it into a one-item replay subject, from which Subscribe serves
 * observers. GetSelectedFilterName builds the label for the current state, and the Show methods
 * forward to the filter view model passed to Initialize.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Filter;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Joins the selected list view, filter and search text into one home screen state, mapped by
    /// the home screen state provider; a late subscriber gets the current state first.
    /// </summary>
    public class LorvinoFilterProvider : ILorvinoFilterProvider
    {
        private readonly IHomeScreenStateProvider homeScreenStateProvider;
        private readonly I18n i18n;
        /// <summary>
        /// Keeps only the newest state; before the first combined value there is nothing to replay.
        /// </summary>
        private readonly ReplaySubject<HomeScreenState> states = new ReplaySubject<HomeScreenState>(1);
        private IFilterViewModel filterViewModel;
        private IDisposable subscription;

        public LorvinoFilterProvider(IHomeScreenStateProvider homeScreenStateProvider, I18n i18n)
        {
            this.homeScreenStateProvider = homeScreenStateProvider;
            this.i18n = i18n;
        }

        public HomeScreenState CurrentFilter { get; private set; }

        public void Initialize(IFilterViewModel filterViewModel, IObservable<LorvinoListView> selectedView,
            IObservable<ILorvinoFilterViewModel> selectedFilter, IObservable<string> searchText)
        {
            this.filterViewModel = filterViewModel;
            // Calling Initialize again drops the previous combination, so only the newest sources
            // feed the states.
            subscription?.Dispose();
            // CombineLatest emits only once each of the three sources has produced a value, then
            // again on every change of any one.
            subscription = selectedView
                .CombineLatest(selectedFilter, searchText, homeScreenStateProvider.Map)
                .Subscribe(state =>
                {
                    CurrentFilter = state;
                    states.OnNext(state);
                });
        }

        public IDisposable Subscribe(IObserver<HomeScreenState> observer)
        {
            return states.Subscribe(observer);
        }

        public void ShowSyncedPrezis()
        {
            // Before Initialize the view model is null and these calls do nothing.
            filterViewModel?.ShowSyncedPrezis();
        }

        public void ShowLocalPrezis()
        {
            filterViewModel?.ShowLocalPrezis();
        }

        public I18nString GetSelectedFilterName()
        {
            // The local list wins: it is labelled as such whatever filter is selected.
            if (CurrentFilter?.LorvinoListView == LorvinoListView.LocalPrezis)
            {
                return i18n.LocalPrezis;
            }

            // With no state yet, the type counts as All and the all-presentations label is
            // returned.
            switch (CurrentFilter?.LorvinoFilterType ?? LorvinoFilterType.All)
            {
                case LorvinoFilterType.OwnedByMe:
                    return i18n.OwnedByMePrezisFilter;
                case LorvinoFilterType.SharedWithMe:
                    return i18n.SharedPrezisFilter;
                case LorvinoFilterType.Folder:
                    // A folder filter shows the folder's own name, or an empty label when the
                    // filter is not a folder view model or its name is null.
                    return ((CurrentFilter.LorvinoFilter as LorvinoFolderViewModel)?.Name ?? string.Empty).ToStaticI18nString();
                default:
                    return i18n.AllPrezisFilter;
            }
        }

        public void Dispose()
        {
            subscription?.Dispose();
        }
    }
}
