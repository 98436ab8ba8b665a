/*
 * Maps the list view, the current filter view model and the search text into one HomeScreenState
 * value.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IHomeScreenStateProvider
    {
        HomeScreenState Map(LorvinoListView lorvinoListView, ILorvinoFilterViewModel lorvinoFilter, string searchText);
    }
}
