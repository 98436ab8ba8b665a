/*
 * Writes structured log entries. Each level method builds its text through the base
 * CreateLogString, then passes it to the logger under the Structured log type. CreateLogString
 * calls the CreateRuntimeInfo override here, which adds the base runtime fields plus local client
 * time, user and organization ids, category and platform. Initialize must run first: before it,
 * the logger is null and nothing is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Logging.Models;

namespace JalleRio.Windows.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LoggingManager : LoggingManagerBase, ILoggingManager
    {
        /// <summary>
        /// Local time with six fractional second digits; the invariant culture keeps the separators
        /// the same whatever the user's culture.
        /// </summary>
        private const string ClientDateTimeFormat = "yyyy-MM-dd HH:mm:ss.ffffff";
        
        /// <summary>
        /// Built once in Initialize from PlatformInformation and reused for every entry; null until
        /// then.
        /// </summary>
        private ILogField categoryField;
        private ILogField platformField;

        public override void Initialize(ILogger logger, PlatformInformation platformInformation, Common.Interfaces.Platform.IConnectionHealthChecker connectionHealthChecker, Common.Interfaces.IPreferencesDataStorage preferencesDataStorage)
        {
            // The base runs first because it stores PlatformInformation and subscribes to account
            // changes before these constant fields are built.
            base.Initialize(logger, platformInformation, connectionHealthChecker, preferencesDataStorage);
            this.categoryField = new LogField("_category", platformInformation.Category);
            this.platformField = new LogField("platform", platformInformation.Platform);
        }

        public void Info(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            string logString = CreateLogString(logEntry, additionalLogFields);
            // The null-conditional call means that before Initialize the string is still built,
            // but nothing is written.
            this.logger?.Info(LogType.Structured, logString);
        }

        public void Warn(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            string logString = CreateLogString(logEntry, additionalLogFields);
            this.logger?.Warn(LogType.Structured, logString);
        }

        public void Debug(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            string logString = CreateLogString(logEntry, additionalLogFields);
            this.logger?.Debug(LogType.Structured, logString);
        }

        public void Error(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            string logString = CreateLogString(logEntry, additionalLogFields);
            this.logger?.Error(LogType.Structured, logString);
        }

        public void Fatal(ILogEntry logEntry, params ILogField[] additionalLogFields)
        {
            string logString = CreateLogString(logEntry, additionalLogFields);
            this.logger?.Fatal(LogType.Structured, logString);
        }

        protected override ILogField[] CreateRuntimeInfo(bool useDesktopSessionId)
        {
            var runtimeInfo = new List<ILogField>(base.CreateRuntimeInfo(useDesktopSessionId));
            var clientDateTimeField = new LogField(
                "client_datetime",
                DateTime.Now.ToString(ClientDateTimeFormat, CultureInfo.InvariantCulture));
            // An id that fails IsValid is logged as 0, so both id fields are always present.
            var userIdField = new IntLogField("user_id", this.UserId.IsValid() ? this.UserId.IntegerValue : 0);
            var organizationIdField = new IntLogField("organization_id", this.OrganizationId.IsValid() ? this.OrganizationId.IntegerValue : 0);
            // Order in the result: base fields, then client_datetime, user_id and organization_id,
            // then category and platform once they are set.
            runtimeInfo.AddRange(new ILogField[] { clientDateTimeField, userIdField, organizationIdField });

            // Skipped until Initialize has created the field.
            if (this.categoryField != null)
            {
                runtimeInfo.Add(this.categoryField);
            }

            if (this.platformField != null)
            {
                runtimeInfo.Add(this.platformField);
            }
             return runtimeInfo.ToArray();
        }
    }
}
