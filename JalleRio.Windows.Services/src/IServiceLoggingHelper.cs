/*
 * Declares how authentication outcomes are logged: a general method taking status, phase and
 * optional error details, and a login shortcut that turns a success flag into those values.
 */
using System.Net;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Services
{
    public interface IServiceLoggingHelper
    {
        void LogUserAuthentication(StatusLogFieldValues statusValue, AuthenticationPhaseLogFieldValues authenticationPhaseValue, ErrorLogFieldValues errorValue = ErrorLogFieldValues.None, string customErrorMessage = null, HttpStatusCode? httpStatusCode = null);

        void LogLoginWithUserNameAndPasswordAsync(bool isSuccess, ErrorLogFieldValues possibleError, HttpStatusCode? httpStatusCode);
    }
}
