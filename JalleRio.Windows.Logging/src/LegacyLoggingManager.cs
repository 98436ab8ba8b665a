/*
 * Writes legacy log entries. Each method serializes the entry's fields to JSON, appends a newline
 * and passes the text to the logger under the Legacy log type at the level the method names; Log
 * writes at Fatal level. The shared creation policy makes the MEF container hand out one instance.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LegacyLoggingManager : ILegacyLoggingManager
    {
        private readonly ILogger logger;
        private readonly IJsonSerializationHelper jsonSerializationHelper;

        public LegacyLoggingManager(ILogger logger, IJsonSerializationHelper jsonSerializationHelper)
        {
            this.logger = logger;
            this.jsonSerializationHelper = jsonSerializationHelper;
        }

        public void Info(ILogEntry logEntry)
        {
            string logString = CreateLegacyLogString(logEntry);
            this.logger.Info(LogType.Legacy, logString);
        }

        public void Warn(ILogEntry logEntry)
        {
            string logString = CreateLegacyLogString(logEntry);
            this.logger.Warn(LogType.Legacy, logString);
        }

        public void Debug(ILogEntry logEntry)
        {
            string logString = CreateLegacyLogString(logEntry);
            this.logger.Debug(LogType.Legacy, logString);
        }

        public void Error(ILogEntry logEntry)
        {
            string logString = CreateLegacyLogString(logEntry);
            this.logger.Error(LogType.Legacy, logString);
        }

        /// <summary>
        /// Writes at Fatal level; this class has no method named Fatal.
        /// </summary>
        public void Log(ILogEntry logEntry)
        {
            string logString = CreateLegacyLogString(logEntry);
            this.logger.Fatal(LogType.Legacy, logString);
        }

        private string CreateLegacyLogString(ILogEntry logEntry)
        {
            // When the helper returns null, the concatenation yields just the newline, so an empty
            // line is still written.
            var content = jsonSerializationHelper.Serialize(logEntry.LogFields);
            return content + Environment.NewLine;
        }
    }
}
