/*
 * Writes structured login and authentication entries. User-facing login outcomes flow through one
 * overridable base method, which sets the trigger from the silent flag and encodes the
 * upload-blocked flag. Successful and failed logins also get a separate monitoring entry carrying
 * the auth type. A successful login writes two entries in order: the account login entry, then the
 * monitoring entry. Button and link presses are logged with fixed action, object and trigger
 * values.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class LoginLoggingHelper : ILoginLoggingHelper
    {
        private readonly IStructuredLogging structuredLogging;

        public LoginLoggingHelper(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
        }

        /// <summary>
        /// Leaves isUploadBlocked null, so the upload_is_blocked field is given a null string.
        /// </summary>
        public void LogLoginProcess(
            AuthTypeLogFieldValues authType,
            StatusLogFieldValues status,
            bool isSilent,
            ErrorLogFieldValues error = ErrorLogFieldValues.None)
        {
            this.LogLoginProcessBase(authType, status, isSilent, null, error);
        }

        /// <summary>
        /// A successful login is always logged as non-silent, which gives the Manual trigger.
        /// </summary>
        public void LogLoginProcessSuccessful(
            AuthTypeLogFieldValues authType,
            bool isUploadBlocked)
        {
            this.LogLoginProcessBase(authType, StatusLogFieldValues.Successful, false, isUploadBlocked);
            this.ReportLoginProcessSuccessfulForMonitoring(authType);
        }

        private void ReportLoginProcessSuccessfulForMonitoring(AuthTypeLogFieldValues authType)
        {
            this.structuredLogging
                .CreateLogEntry(
                    ActionLogFieldValues.Authentication,
                    ObjectLogFieldValues.AuthenticationMonitoring,
                    TriggerLogFieldValues.Event)
                .WithField("auth_type", authType)
                .LogWithStatus(StatusLogFieldValues.Successful);
        }

        /// <summary>
        /// A cancellation (an OperationCanceledException) is logged with Successful status, and
        /// anything else with Failed. httpStatusCode is set, for example 404 for NotFound, only
        /// when the exception is an EnsureSuccessStatusCodeException; otherwise it is passed as
        /// null.
        /// </summary>
        public void ReportLogLoginProcessFailureForMonitoring(AuthenticationResult result)
        {
            bool isCancel = result.Exception is OperationCanceledException;

            int? httpStatusCode = null;
            if (result.Exception is EnsureSuccessStatusCodeException ensureSuccessStatusCodeException)
            {
                httpStatusCode = (int)ensureSuccessStatusCodeException.StatusCode;
            }

            this.structuredLogging
                .CreateLogEntry(
                    ActionLogFieldValues.Authentication,
                    ObjectLogFieldValues.AuthenticationMonitoring,
                    TriggerLogFieldValues.Event)
                .WithField("auth_type", result.AuthType)
                .WithConditionalIntField("httpstatuscode", httpStatusCode)
                .LogWithStatus(isCancel ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed);
        }

        public void LogLoginButtonPress()
        {
            this.structuredLogging.Log(
                ActionLogFieldValues.Button,
                ObjectLogFieldValues.LorvinoSignInButton,
                TriggerLogFieldValues.MainApp);
        }

        public void LogFacebookLoginButtonPress()
        {
            this.structuredLogging.Log(
                ActionLogFieldValues.Button,
                ObjectLogFieldValues.FacebookLogInButton,
                TriggerLogFieldValues.MainApp);
        }

        public void LogForgotYourPasswordPress()
        {
            this.structuredLogging.Log(
                ActionLogFieldValues.Link,
                ObjectLogFieldValues.ForgotPasswordLink,
                TriggerLogFieldValues.Button);
        }

        /// <summary>
        /// Virtual so subclasses can change how login entries are built. The trigger is Automatic
        /// for silent logins and Manual otherwise. isUploadBlocked maps true to "1", false to "0"
        /// and null to a null string.
        /// </summary>
        public virtual void LogLoginProcessBase(
            AuthTypeLogFieldValues authType,
            StatusLogFieldValues status,
            bool isSilent,
            bool? isUploadBlocked,
            ErrorLogFieldValues error = ErrorLogFieldValues.None)
        {
            var triggerValue = isSilent ? TriggerLogFieldValues.Automatic : TriggerLogFieldValues.Manual;
            var isUploadBlockedString = isUploadBlocked.HasValue ? isUploadBlocked.Value ? "1" : "0" : null;

            this.structuredLogging
                .CreateLogEntry(
                    ActionLogFieldValues.Login,
                    ObjectLogFieldValues.LorvinoAccount,
                    triggerValue)
                .WithField("auth_type", authType)
                .WithErrorCodeIfAny(status, error)
                .WithConditionalStringField("upload_is_blocked", isUploadBlockedString)
                .LogWithStatus(status);
        }
    }
}
