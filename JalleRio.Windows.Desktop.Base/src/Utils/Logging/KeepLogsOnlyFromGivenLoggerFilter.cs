/*
 * NLog filter that lets through only events from the logger whose name matches, ignoring case.
 * Matches get LogFinal, which stops any further rules. All other events are ignored.
 */
using System;
using NLog;
using NLog.Filters;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    public class KeepLogsOnlyFromGivenLoggerFilter : Filter
    {
        private readonly string loggerName;

        public KeepLogsOnlyFromGivenLoggerFilter(string loggerName)
        {
            this.loggerName = loggerName;
        }

        protected override FilterResult Check(LogEventInfo logEvent)
        {           
            return !string.Equals(logEvent.LoggerName, loggerName, StringComparison.OrdinalIgnoreCase) ? FilterResult.Ignore : FilterResult.LogFinal;
        }
    }
}
