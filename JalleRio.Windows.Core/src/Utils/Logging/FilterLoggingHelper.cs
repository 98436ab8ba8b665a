/*
 * Logs list navigation, search and filter activity on the home screen at Info level. The entry
 * point for list display checks whether a search title is present and picks one of two private
 * methods. Both of those write view, selected filter and count fields. No state is kept beyond the
 * two injected services.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class FilterLoggingHelper : IFilterLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;

        public FilterLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        /// <summary>
        /// Logs only when the user re-selects the LocalPrezis view that is already active; all
        /// other navigation is ignored.
        /// </summary>
        public void LogNavigationActivity(bool isInitiatedByUser, LorvinoListView currentLorvinoListViews,
            LorvinoListView newLorvinoListViews)
        {
            // A user-initiated move from LocalPrezis to LocalPrezis is logged. Moving from any
            // other view to LocalPrezis, or any move the user did not start, is not.
            if (isInitiatedByUser && newLorvinoListViews == currentLorvinoListViews &&
                newLorvinoListViews == LorvinoListView.LocalPrezis)
            {
                // The entry has None for action, object and trigger and carries no extra fields.
                var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.None, ObjectLogFieldValues.None,
                    TriggerLogFieldValues.None);

                loggingManager.Info(logEntry);
            }
        }

        public void LogUserStartsToSearchByClickingOnSearchField(LorvinoListView lorvinoListViews)
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Searched,
                ObjectLogFieldValues.KeywordTextBox, TriggerLogFieldValues.None);
            // The view is logged as the raw enum value here, whereas LogFilterActivity maps it to
            // Drive or Online.
            loggingManager.Info(logEntry,
                logObjectFactory.CreateLogField("view", lorvinoListViews)
            );
        }


        /// <summary>
        /// A non-empty searched title takes priority; in that case only the search event is logged
        /// and the filter event is skipped.
        /// </summary>
        public void LogDisplayPrezisOnHomeScreenByViewsDefault(LorvinoListView lorvinoListViews,
            ILorvinoFilterViewModel lorvinoFilter, string searchedTitle,
            int numberOfPrezis)
        {
            // IsNullOrEmpty does not treat whitespace as empty, so a title of a single space still
            // counts as a search.
            if (!string.IsNullOrEmpty(searchedTitle))
            {
                LogSearchActivity(searchedTitle, numberOfPrezis);
                return;
            }

            LogFilterActivity(lorvinoListViews, lorvinoFilter, numberOfPrezis);
        }

        private void LogFilterActivity(LorvinoListView views, ILorvinoFilterViewModel lorvinoFilter, int numberOfPrezis)
        {
            // Uses the same Filtered action as the search case; the object value, List or Search,
            // tells the two apart.
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Filtered, ObjectLogFieldValues.List,
                TriggerLogFieldValues.NotFound);

            // Every view other than LocalPrezis is reported as Online.
            var viewLogFieldValue = views == LorvinoListView.LocalPrezis
                ? ViewLogFieldValues.Drive
                : ViewLogFieldValues.Online;


            // A null filter view model logs the filter as None. The count is logged as text, so 12
            // items become "12".
            loggingManager.Info(logEntry,
                logObjectFactory.CreateLogField("view", viewLogFieldValue),
                logObjectFactory.CreateLogField("selectedfilter", lorvinoFilter?.FilterType ?? LorvinoFilterType.None),
                logObjectFactory.CreateLogField("numberofprezis", numberOfPrezis.ToString())
            );
        }

        private void LogSearchActivity(string searchedTitle, int numberOfPrezis)
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Filtered, ObjectLogFieldValues.Search,
                TriggerLogFieldValues.NotFound);

            // The searched title itself goes into the selectedfilter field and the view is always
            // None. A search for "q3" that returns 4 items logs selectedfilter "q3" and
            // numberofprezis "4".
            loggingManager.Info(logEntry,
                logObjectFactory.CreateLogField("view", ViewLogFieldValues.None),
                logObjectFactory.CreateLogField("selectedfilter", searchedTitle),
                logObjectFactory.CreateLogField("numberofprezis", numberOfPrezis.ToString())
            );
        }
    }
}
