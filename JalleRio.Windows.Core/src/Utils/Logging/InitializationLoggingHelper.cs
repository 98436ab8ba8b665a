/*
 * Logs startup work on the font list: loading it, downloading it and checking it. The public
 * overloads differ only in the status, error value, message and font-count fields they supply.
 * Each one funnels into a private builder that creates an entry with the Load trigger and the
 * matching action. LogWithStatusValue then adds the status and error info and hands the entry to
 * LogBasedOnStatusValue. The Failed variants fix the status to Failed, so callers provide only the
 * error details.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class InitializationLoggingHelper : IInitializationLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ILoggingManager loggingManager;

        public InitializationLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        public void LogLoadLorvinoFontList(StatusLogFieldValues statusValue)
        {
			// Loading the list always records the Nothing error value and no message.
			var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Load, ObjectLogFieldValues.LorvinoFontList,
                                                           TriggerLogFieldValues.Load);
            LogWithStatusValue(logEntry, statusValue);
        }

        public void LogDownloadLorvinoFontList(StatusLogFieldValues statusValue)
        {
            // A plain status call records no error value, even when the status is Failed.
            LogDownloadLorvinoFontList(statusValue, ErrorLogFieldValues.Nothing);
		}

		/// <summary>
		/// Failures always log status Failed together with the given error value.
		/// </summary>
		public void LogDownloadLorvinoFontListFailed(ErrorLogFieldValues errorValue,string customErrorMessage = null)
		{
			LogDownloadLorvinoFontList(StatusLogFieldValues.Failed, errorValue, customErrorMessage);
        }

        /// <summary>
        /// This private overload shares its name with the public ones. The one-argument public call
        /// reaches it because a two-argument call binds here, with the message defaulting to null.
        /// </summary>
        private void LogDownloadLorvinoFontList(StatusLogFieldValues statusValue, ErrorLogFieldValues errorValue, string customErrorMessage = null)
        {
			var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Download, ObjectLogFieldValues.LorvinoFontList,
                                                           TriggerLogFieldValues.Load);
            LogWithStatusValue(logEntry, statusValue, errorValue, customErrorMessage);
        }

        public void LogCheckFontList(StatusLogFieldValues statusValue)
        {
            // The explicit null can only bind to the private ILogField[] overload, so this entry
            // gets no count fields.
            LogCheckFontList(statusValue, null);
        }

        public void LogCheckFontList(StatusLogFieldValues statusValue, int numberOfMissingFonts, int numberOfExsitingFonts, int numberOfSuccessfullyDownloadedFonts)
        {
            // The three counts become string fields, for example 3 missing fonts gives "3".
            var fields = CreateAdditionalFieldsForCheckFontList(numberOfMissingFonts, numberOfExsitingFonts, numberOfSuccessfullyDownloadedFonts);
            LogCheckFontList(statusValue, fields);
        }

        public void LogCheckFontListFailed(ErrorLogFieldValues errorValue, int numberOfMissingFonts, int numberOfExsitingFonts, int numberOfSuccessfullyDownloadedFonts)
        {
            var fields = CreateAdditionalFieldsForCheckFontList(numberOfMissingFonts, numberOfExsitingFonts, numberOfSuccessfullyDownloadedFonts);
            // Counts and an error value are recorded, but no custom message is passed.
            LogCheckFontList(StatusLogFieldValues.Failed, fields, errorValue);
        }

        public void LogCheckFontListFailed(ErrorLogFieldValues errorValue, string customErrorMessage = null)
        {
            LogCheckFontList(StatusLogFieldValues.Failed, null, errorValue, customErrorMessage);
        }

        /// <summary>
        /// When additionalLogFields is null, AddFields is skipped, so the entry holds only status
        /// and error info.
        /// </summary>
        private void LogCheckFontList(StatusLogFieldValues statusValue, ILogField[] additionalLogFields = null, 
                                      ErrorLogFieldValues errorValue = ErrorLogFieldValues.Nothing, string customErrorMessage = null)
        {
			var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Check, ObjectLogFieldValues.LorvinoFontList,
                                                           TriggerLogFieldValues.Load);

            if (additionalLogFields != null)
            {
                logEntry.AddFields(additionalLogFields);
            }

            LogWithStatusValue(logEntry, statusValue, errorValue, customErrorMessage);
        }

        #region private methods
        private void LogWithStatusValue(ILogEntry logEntry, StatusLogFieldValues statusValue, 
                                        ErrorLogFieldValues errorValue = ErrorLogFieldValues.Nothing, string customErrorMessage = null)
        {
            // Status is attached before the error info, and only then is the entry handed to the
            // logging manager.
            logEntry.AddStatus(statusValue, logObjectFactory);
            logEntry.AddErrorInfoBasedOnStatus(statusValue, errorValue, customErrorMessage, logObjectFactory);
            loggingManager.LogBasedOnStatusValue(statusValue, logEntry);
        }

        private ILogField[] CreateAdditionalFieldsForCheckFontList(int numberOfMissingFonts, int numberOfExsitingFonts, int numberOfSuccessfullyDownloadedFonts)
        {
            // These key strings are written exactly as shown; renaming one changes the key that
            // appears in the logs.
            var fields = new ILogField[] {
                logObjectFactory.CreateLogField("numberofmissingfonts", numberOfMissingFonts.ToString()),
                logObjectFactory.CreateLogField("numberofexsitingfonts", numberOfExsitingFonts.ToString()),
                logObjectFactory.CreateLogField("numberofsuccessfullydownloadedfonts", numberOfSuccessfullyDownloadedFonts.ToString())
            };

            return fields;
        }
        #endregion
    }
}
