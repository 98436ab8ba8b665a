/*
 * Declares logging for the login flow: button presses, process status with the auth type and a
 * silence flag, success with the upload-blocked state, and failure reports for monitoring.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface ILoginLoggingHelper
    {
        /// <summary>
        /// error defaults to ErrorLogFieldValues.None, so callers can omit it.
        /// </summary>
        void LogLoginProcess(AuthTypeLogFieldValues authType, StatusLogFieldValues status, bool isSilent, ErrorLogFieldValues error = ErrorLogFieldValues.None);
        void LogLoginButtonPress();
        void LogFacebookLoginButtonPress();
        void LogLoginProcessSuccessful(AuthTypeLogFieldValues lorvinoAuthentication, bool isUploadBlocked);
        void LogForgotYourPasswordPress();
        void ReportLogLoginProcessFailureForMonitoring(AuthenticationResult result);
    }
}
