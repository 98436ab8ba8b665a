/*
 * Gives callers a fluent way to build and send a structured log entry. CreateLogEntry wraps a new
 * LogEntry in a StructuredLogEntry, and every AddField call adds to that one entry and returns the
 * same wrapper. Log or LogError then hands the entry to the injected logging manager. The wrapper
 * keeps a reference to its StructuredLogging so it can reach the manager's PreferencesDataStorage,
 * which the ownership and creation rights helpers read at call time rather than when the entry is
 * created.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using LogFields = JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Logging.Models;

namespace JalleRio.Windows.Logging
{
    /// <summary>
    /// Fluent front end: build an entry, add fields, then log it through the shared logging
    /// manager.
    /// </summary>
    public class StructuredLogging : IStructuredLogging
    {
        /// <summary>
        /// Shared by every entry this instance creates; the nested class reads it through its outer
        /// reference.
        /// </summary>
        private readonly ILoggingManager loggingManager;

        public StructuredLogging(ILoggingManager loggingManager)
        {
            this.loggingManager = loggingManager;
        }

        /// <summary>
        /// Only action, object and trigger are passed, so entries built here carry no lid or oid,
        /// unlike the factory's CreateLogEntry.
        /// </summary>
        public IStructuredLogEntry CreateLogEntry(LogFields.ActionLogFieldValues action, LogFields.ObjectLogFieldValues @object, LogFields.TriggerLogFieldValues trigger)
        {
            var logEntry = new LogEntry(action, @object, trigger);
            return new StructuredLogEntry(this, logEntry);
        }

        /// <summary>
        /// Protected and nested, so it can read the outer class's private loggingManager without
        /// exposing it.
        /// </summary>
        protected class StructuredLogEntry : IStructuredLogEntry
        {
            private readonly StructuredLogging structuredLogging;
            private readonly ILogEntry logEntry;

            public StructuredLogEntry(StructuredLogging structuredLogging, ILogEntry logEntry)
            {
                this.structuredLogging = structuredLogging;
                this.logEntry = logEntry;
            }

            /// <summary>
            /// allowsOverriding goes to the field unchanged, and what happens on a repeated key is
            /// left to the entry's AddField.
            /// </summary>
            public IStructuredLogEntry AddField(string key, string value, bool allowsOverriding = false)
            {
                this.logEntry.AddField(new LogField(key, value, allowsOverriding));
                return this;
            }

            /// <summary>
            /// Any enum value binds to this overload through boxing to System.Enum, never to the
            /// int one.
            /// </summary>
            public IStructuredLogEntry AddField(string key, Enum value, bool allowsOverriding = false)
            {
                this.logEntry.AddField(new EnumLogField(key, value, allowsOverriding));
                return this;
            }

            public IStructuredLogEntry AddField(string key, bool value, bool allowsOverriding = false)
            {
                this.logEntry.AddField(new BoolLogField(key, value, allowsOverriding));
                return this;
            }

            public IStructuredLogEntry AddField(string key, int value, bool allowsOverriding = false)
            {
                this.logEntry.AddField(new IntLogField(key, value, allowsOverriding));
                return this;
            }

            public IStructuredLogEntry AddField(string key, double value, bool allowsOverriding = false)
            {
                this.logEntry.AddField(new DoubleLogField(key, value, allowsOverriding));
                return this;
            }

            public IStructuredLogEntry AddOwnershipInfo(UserId ownerId)
            {
                // Ownership is only logged when a signed-in user is known; otherwise no field is
                // added.
                var userId = this.structuredLogging.loggingManager.PreferencesDataStorage?.UserAccount?.UserId;
                if (userId != null)
                {
                    // Compares the current user's id with the given owner id; equal means Owned,
                    // otherwise Shared.
                    var isCreatedByUser = userId == ownerId ? LogFields.LorvinoOwnerShipLogFieldValues.Owned : LogFields.LorvinoOwnerShipLogFieldValues.Shared;
                    // The ownership enum takes the Enum overload of AddField, so it is written as
                    // an EnumLogField.
                    AddField("lorvino_ownership", isCreatedByUser);
                }
                
                return this;
            }

            public IStructuredLogEntry AddLorvinoCreationRightsInfo()
            {
                // With no account or license, both flags are logged as false rather than being
                // left out.
                var features = this.structuredLogging.loggingManager.PreferencesDataStorage?.UserAccount?.EffectiveLicenseInformation?.Features;
                AddField("core_can_create", features?.IsCoreCreate ?? false);
                AddField("pitch_can_create", features?.IsPitchCreate ?? false);
                return this;
            }

            /// <summary>
            /// Checks only for the key, not its value, so a caller can test before adding a field.
            /// </summary>
            public bool HasField(string fieldKey)
            {
                return this.logEntry.LogFields.ContainsKey(fieldKey);
            }

            public void Log()
            {
                // Log writes at Info level and LogError at Error; each call adds runtime info to
                // the same entry again.
                this.structuredLogging.loggingManager.Info(this.logEntry);
            }

            public void LogError()
            {
                // The wrapper does not track whether it was sent, so calling both Log and LogError
                // writes the same entry twice, once per level.
                this.structuredLogging.loggingManager.Error(this.logEntry);
            }
        }
    }
}
