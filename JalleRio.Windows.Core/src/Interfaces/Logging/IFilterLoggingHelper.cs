/*
 * Contract for logging home-screen list activity: what a view and filter show, with the searched
 * title and item count; view changes and whether the user started them; and clicks on the search
 * field.
 */
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IFilterLoggingHelper
    {
        void LogDisplayPrezisOnHomeScreenByViewsDefault(LorvinoListView lorvinoListViews,
            ILorvinoFilterViewModel lorvinoListFilter,
            string searchedTitle, int numberOfPrezis);

        void LogNavigationActivity(bool isInitiatedByUser, LorvinoListView currentLorvinoListViews,
            LorvinoListView newLorvinoListViews);

        void LogUserStartsToSearchByClickingOnSearchField(LorvinoListView lorvinoListViews);
    }
}
