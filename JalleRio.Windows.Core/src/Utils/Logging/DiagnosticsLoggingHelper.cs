/*
 * Turns application and storage problems into structured log entries. Each public method asks the
 * log object factory for an entry built from an action, object and trigger value. It may add
 * fields, then hands the entry to the logging manager, and the method it calls there sets the
 * level. Nothing is kept between calls beyond the three injected services. Two private helpers add
 * HTTP response details and a hashed auth cookie to an existing entry, each inside a catch-all so
 * that a failure while reading never reaches the caller.
 */
using System;
using System.Net.Http;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Logging
{
    /// <summary>
    /// Records application failures and storage problems. File and registry events go out at Info,
    /// while exceptions, failures and exit timeouts go out at Warn.
    /// </summary>
    public class DiagnosticsLoggingHelper : IDiagnosticsLoggingHelper
    {
        /// <summary>
        /// Builds every entry and field this class logs, in the public methods and the private
        /// helpers alike.
        /// </summary>
        private readonly ILogObjectFactory logObjectFactory;
        /// <summary>
        /// Receives finished entries; calling Warn or Info on it decides the level of each event.
        /// </summary>
        private readonly ILoggingManager loggingManager;
        /// <summary>
        /// Used only by AddLorvinoAuthInformation, to hash the cookie value before it is logged.
        /// </summary>
        private readonly IHashProvider hashProvider;

        /// <summary>
        /// The services are stored without null checks, so a null argument only shows up when a
        /// method first uses it.
        /// </summary>
        public DiagnosticsLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager,
            IHashProvider hashProvider)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.hashProvider = hashProvider;
        }

        public void LogException(Exception exception)
        {
            // Action Unavailable and object Application are shared with the next two methods; the
            // Failure trigger marks this entry as a caught exception.
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.Unavailable,
                ObjectLogFieldValues.Application,
                TriggerLogFieldValues.Failure
            );
            // The exception details must be added before Warn so that they go out with the entry;
            // the factory is passed in to build those fields.
            logEntry.AddExceptionInformation(exception, logObjectFactory);
            loggingManager.Warn(logEntry);
        }

        public void LogFailure(string message)
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.Unavailable,
                ObjectLogFieldValues.Application,
                TriggerLogFieldValues.UnhandledRuleFailure
            );

            // The message is passed to Warn as a separate field instead of being added to the
            // entry first.
            var failureMessage = logObjectFactory.CreateLogField("errormessage", message);

            loggingManager.Warn(logEntry, failureMessage);
        }

        public void LogApplicationExitTimeout()
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.Unavailable,
                ObjectLogFieldValues.Application,
                TriggerLogFieldValues.MessageBusTimeout
            );
            loggingManager.Warn(logEntry);
        }

        /// <summary>
        /// EnsureSuccessStatusCodeException is skipped here; every other exception is logged
        /// through LogException.
        /// </summary>
        public void LogIfNotEnsureSuccessStatusCodeException(Exception exception)
        {
            // The type test also matches subclasses and is false for null, so a null exception
            // falls through to LogException.
            if (exception is EnsureSuccessStatusCodeException)
                return;
            LogException(exception);
        }

        public void LogLorvinoDescriptorCantBeRead(Lid lid)
        {
            // The lid is passed by name so that the entry carries the descriptor's identifier
            // alongside NotFound.
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.CantBeRead,
                ObjectLogFieldValues.LorvinoDescriptor,
                TriggerLogFieldValues.NotFound,
                lid: lid
            );

            loggingManager.Info(logEntry);
        }

        public void LogLorvinoDescriptorCantBeDeserialized(Lid lid)
        {
            // Same object, trigger and lid as the read case; only the action differs, so the two
            // cases can be told apart.
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.CantBeDeserialized,
                ObjectLogFieldValues.LorvinoDescriptor,
                TriggerLogFieldValues.NotFound,
                lid: lid
            );
            loggingManager.Info(logEntry);
        }

        /// <summary>
        /// The field records the step at which the write stopped, so the failing stage can be told
        /// apart in the log.
        /// </summary>
        public void LogRobustWriteFailed(WriteTextFileSteps currentStep)
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.WriteFaliure,
                ObjectLogFieldValues.LorvinoDescriptor,
                TriggerLogFieldValues.NotFound
            );
            // The enum value of the step is stored under its own field name, so different failing
            // stages produce different values in the same field.
            logEntry.AddField(logObjectFactory, "write_text_file_step", currentStep);

            loggingManager.Info(logEntry);
        }

        public void LogRobustFileRecoveryFailed(RecoverFromPreviousWriteFaliuresSteps currentStep)
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.FaliureRecover,
                ObjectLogFieldValues.LorvinoDescriptor,
                TriggerLogFieldValues.NotFound
            );
            // Mirrors LogRobustWriteFailed but uses the recovery step enum and a separate field
            // name, so write and recovery failures stay apart.
            logEntry.AddField(logObjectFactory, "recover_from_write_faliure_step", currentStep);

            loggingManager.Info(logEntry);
        }

        public void LogUserStorageRootFoolderCannotBeSavedToRegistry()
        {
            // The registry save and read methods differ only in their action value, and neither
            // adds extra fields.
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.CantBeSavedToRegistry,
                ObjectLogFieldValues.UserStorageRootFolder,
                TriggerLogFieldValues.NotFound
            );

            loggingManager.Info(logEntry);
        }

        public void LogUserStorageRootFolderRegistryReadFailed()
        {
            var logEntry = logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.CantBeReadFromRegistry,
                ObjectLogFieldValues.UserStorageRootFolder,
                TriggerLogFieldValues.NotFound
            );

            loggingManager.Info(logEntry);
        }

        /// <summary>
        /// Reading the response can throw, and logging should never break the caller, so any error
        /// is swallowed and the fields it reached stay on the entry.
        /// </summary>
        private void AddResponseInformation(HttpResponseMessage response, ILogEntry logEntry)
        {
            try
            {
                // A null response adds nothing, and the entry is left as it was.
                if (response != null)
                {
                    // The status code enum is written by name, so a 404 response logs "NotFound"
                    // rather than the number.
                    logEntry.AddField(logObjectFactory.CreateLogField("httpstatuscode", response.StatusCode.ToString()));
                    // ReasonPhrase is passed on as is and may be null.
                    logEntry.AddField(logObjectFactory.CreateLogField("reason_phrase", response.ReasonPhrase));
                }
            }
            catch
            {
                // Intentionally ignoring error.
            }
        }

        /// <summary>
        /// Only a hash of the cookie value is recorded, never the value itself; a blank hash result
        /// is left out.
        /// </summary>
        private void AddLorvinoAuthInformation(System.Net.Cookie lorvinoAuth, ILogEntry logEntry)
        {
            try
            {
                if (lorvinoAuth != null)
                {
                    // The hash is taken over the cookie's Value only, so the raw value never
                    // reaches the entry.
                    var lorvinoAuthSha = hashProvider.CalculateSha(lorvinoAuth.Value);
                    if (!string.IsNullOrWhiteSpace(lorvinoAuthSha))
                    {
                        logEntry.AddField(logObjectFactory.CreateLogField("lorvino_auth_sha", lorvinoAuthSha));
                    }

                    // The field holds the result of IsInvalid, so "True" means the cookie is
                    // invalid.
                    logEntry.AddField(
                        logObjectFactory.CreateLogField("auth_cookie_validiy", lorvinoAuth.IsInvalid().ToString()));
                }
            }
            catch
            {
                // Intentionally ignoring error.
            }
        }
    }
}
