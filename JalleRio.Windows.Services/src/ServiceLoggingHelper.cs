/*
 * Builds structured log entries for font deployment and user authentication and hands each
 * finished entry to the logging manager. Each entry comes from the factory with fixed action,
 * object and trigger values and gets its type-specific field. It then gets its status and error
 * information and is passed to LogBasedOnStatusValue together with that status. The public font
 * and login methods only translate their arguments and funnel into the two builders, so the two
 * injected dependencies are shared by every call.
 */
using System.Net;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Utils;

namespace JalleRio.Windows.Services
{
    public class ServiceLoggingHelper : IServiceLoggingHelper
    {
        #region Members

        /// <summary>
        /// Creates each entry and field, and is also handed to the entry extension methods that add
        /// status, error and HTTP fields.
        /// </summary>
        private readonly ILogObjectFactory logObjectFactory;

        /// <summary>
        /// Receives every completed entry at the end of each logging path.
        /// </summary>
        private readonly ILoggingManager loggingManager;

        #endregion

        #region Constructors

        public ServiceLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        #endregion

        #region LoggingMethods

        /// <summary>
        /// Logs the deploy fonts.
        /// </summary>
        /// <param name="statusValue">The status value.</param>
        /// <param name="fontName">Name of the font.</param>
        public void LogDeployFonts(StatusLogFieldValues statusValue, string fontName)
        {
            // A plain status report carries no error, so None and no custom message go to the
            // private overload.
            LogDeployFonts(statusValue, fontName, ErrorLogFieldValues.None);
        }

        /// <summary>
        /// Records a font deployment that ended in error; the status is always Failed, so the error
        /// value and custom message are passed on to the entry.
        /// </summary>
        public void LogDeployFontsFailed(ErrorLogFieldValues errorValue, string fontName, string customErrorMessage = null)
        {
            LogDeployFonts(StatusLogFieldValues.Failed, fontName, errorValue, customErrorMessage);
        }

        /// <summary>
        /// Logs the user authentication.
        /// </summary>
        /// <param name="statusValue">The status value.</param>
        /// <param name="authenticationPhaseValue">The authentication phase value.</param>
        /// <param name="errorValue">The error value.</param>
        /// <param name="customErrorMessage">The custom error message.</param>
        /// <param name="httpStatusCode">The HTTP status code.</param>
        public void LogUserAuthentication(StatusLogFieldValues statusValue, AuthenticationPhaseLogFieldValues authenticationPhaseValue, ErrorLogFieldValues errorValue = ErrorLogFieldValues.None, string customErrorMessage = null, HttpStatusCode? httpStatusCode = null)
        {
            // Authentication entries always name the user as both object and trigger; only phase,
            // status, error and HTTP code vary per call.
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Authentication, ObjectLogFieldValues.User, TriggerLogFieldValues.User);
            logEntry.AddField(logObjectFactory, "auth_phase", authenticationPhaseValue);

            // The same status value goes to the status field, the error-info step and the manager,
            // so all three stay consistent for one entry.
            logEntry.AddStatus(statusValue, logObjectFactory);
            logEntry.AddErrorInfoBasedOnStatus(statusValue, errorValue, customErrorMessage, logObjectFactory);
            // The HTTP code is optional; a null value is passed through to the extension
            // unchanged.
            logEntry.AddHttpStatusCodeToLogEntry(httpStatusCode, logObjectFactory);

            loggingManager.LogBasedOnStatusValue(statusValue, logEntry);
        }

        #endregion

        #region Helper Methods

        public void LogLoginWithUserNameAndPasswordAsync(bool isSuccess, ErrorLogFieldValues possibleError, HttpStatusCode? httpStatusCode)
        {
            // Example: isSuccess true gives Successful and forces the error to None even if
            // possibleError was set; false gives Failed and keeps possibleError. No custom message
            // is ever sent on this path.
            var status = isSuccess ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed;
            var error = isSuccess ? ErrorLogFieldValues.None : possibleError;

            LogUserAuthentication(status, AuthenticationPhaseLogFieldValues.Login, error, null, httpStatusCode);
        }

        /// <summary>
        /// Shared builder for both font methods; a null font name is recorded as an empty string,
        /// so the fontname field is always added.
        /// </summary>
        private void LogDeployFonts(StatusLogFieldValues statusValue, string fontName, ErrorLogFieldValues errorValue, string customErrorMessage = null)
        {
            var logEntry = logObjectFactory.CreateLogEntry(ActionLogFieldValues.Deploy, ObjectLogFieldValues.Font, TriggerLogFieldValues.User);
            logEntry.AddField(logObjectFactory.CreateLogField("fontname", fontName ?? string.Empty));
            LogWithStatusValue(logEntry, statusValue, errorValue, customErrorMessage);
        }

        /// <summary>
        /// Runs the same status, error-info and dispatch sequence as the authentication method,
        /// without an HTTP code. The entry must already hold its specific fields, because it is
        /// sent at the end.
        /// </summary>
        private void LogWithStatusValue(ILogEntry logEntry, StatusLogFieldValues statusValue, ErrorLogFieldValues errorValue = ErrorLogFieldValues.None, string customErrorMessage = null)
        {
            logEntry.AddStatus(statusValue, logObjectFactory);
            logEntry.AddErrorInfoBasedOnStatus(statusValue, errorValue, customErrorMessage, logObjectFactory);
            loggingManager.LogBasedOnStatusValue(statusValue, logEntry);
        }

        #endregion
    }
}
