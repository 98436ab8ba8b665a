/*
 * Writes one informational log entry when a language is picked from the language drop-down. The
 * injected factory builds the entry and its field, and the logging manager writes it.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class LanguageLoggingHelper : ILanguageLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;

        public LanguageLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }
        public void SelectLanguage(String selectedLanguage)
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                JalleRio.Windows.Common.Logging.Models.LogFields.ActionLogFieldValues.None,
                JalleRio.Windows.Common.Logging.Models.LogFields.ObjectLogFieldValues.LanguageDropDown,
                JalleRio.Windows.Common.Logging.Models.LogFields.TriggerLogFieldValues.Click);

            // The chosen language goes on as a separate "selectedlanguage" field. With action
            // None, the entry is told apart only by its drop-down object and Click trigger.
            loggingManager.Info(logEntry, logObjectFactory.CreateLogField("selectedlanguage", selectedLanguage));
        }
    }
}
