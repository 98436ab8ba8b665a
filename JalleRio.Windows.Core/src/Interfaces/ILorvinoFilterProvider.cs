/*
 * MEF-exported, disposable source of HomeScreenState values that observers subscribe to, with
 * CurrentFilter exposing a state directly. Initialize takes a filter view model and three
 * observables for view, filter and search text. The two Show methods and GetSelectedFilterName
 * need no arguments.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ILorvinoFilterProvider : IObservable<HomeScreenState>, IDisposable
    {
        HomeScreenState CurrentFilter { get; }
        void Initialize(IFilterViewModel filterViewModel, IObservable<LorvinoListView> selectedView, 
            IObservable<ILorvinoFilterViewModel> selectedFilter, IObservable<string> searchText);
        void ShowSyncedPrezis();
        void ShowLocalPrezis();

        I18nString GetSelectedFilterName();
    }
}
