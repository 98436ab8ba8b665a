/*
 * Builds three named channels, Structured, Legacy and GlassBox, under a Log folder in user
 * storage. Each channel pairs a file target with its memory-queue target, and all three are
 * installed together as NLog's global configuration. Each call is routed by LogType through
 * loggerLookup to the matching channel: logging, path queries, file-slot switching and the archive
 * pattern. LogFileFormat is one pattern shared by all channels. The archive pattern depends on the
 * channel's current slot, so it changes after SwitchBetweenFileTarget.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using Caliburn.Micro;
using NLog;
using NLog.Config;
using NLog.Filters;
using NLog.Targets;
using NLog.Targets.Wrappers;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Properties;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NLogLogger : INLogLogger
    {
        private readonly INamedNLogLogger structuredLogger;
        private readonly INamedNLogLogger legacyLogger;
        private readonly INamedNLogLogger glassBoxLogger;
        private readonly Dictionary<LogType, INamedNLogLogger> loggerLookup;
        private LoggingConfiguration configuration;

        public NLogLogger(IStructuredMemoryTarget jsonMemoryTarget, ILegacyLogMemoryTarget legacyMemoryTarget,
            IGlassBoxMemoryTarget glassBoxMemoryTarget, IUserStoragePathProvider userStoragePathProvider,
            IFileManager fileManager, INamedNLogLoggerFactory namedLoggerFactory)
        {
            // Each channel then adds its own subfolder, for example root/Log/Json for Structured.
            var userLogRoot = Path.Combine(userStoragePathProvider.LorvinoStorageRoot, "Log");
            // The `as` cast yields null for any injected target that is not a QueueMemoryTarget.
            // The channel name "Structured" and its folder "Json" differ, and the name is what the
            // NLog filter matches.
            structuredLogger = namedLoggerFactory.CreateNamedLogger(jsonMemoryTarget as QueueMemoryTarget, "Structured", "Json", "${message}", userLogRoot);
            legacyLogger = namedLoggerFactory.CreateNamedLogger(legacyMemoryTarget as QueueMemoryTarget, "Legacy", "Legacy",  "${message}${newline}", userLogRoot);
            glassBoxLogger = namedLoggerFactory.CreateNamedLogger(glassBoxMemoryTarget as QueueMemoryTarget, "GlassBox", "GlassBox", "${message}", userLogRoot);

            // Any LogType outside these three makes every indexer lookup in this class throw
            // KeyNotFoundException.
            loggerLookup = new Dictionary<LogType, INamedNLogLogger>()
            {
                { LogType.Structured , structuredLogger },
                { LogType.Legacy, legacyLogger },
                { LogType.GlassBox, glassBoxLogger }
            };

            // Yields "logmessages*.txt", which matches the active files and the archives of both
            // slots.
            LogFileFormat = string.Format("{0}*{1}", NamedNLogLogger.LoggerBaseFileName, NamedNLogLogger.FileExtension);
            // Must run after loggerLookup is filled, because ConfigureLoggers iterates it.
            ConfigureLoggers();
        }

        #region ILogger Members

        public void Info(LogType logType, string message)
        {
            loggerLookup[logType].Info(message);
        }

        public void Warn(LogType logType, string message)
        {
            loggerLookup[logType].Warn(message);
        }

        public void Debug(LogType logType, string message)
        {
            loggerLookup[logType].Debug(message);
        }

        public void Error(LogType logType, string message)
        {
            loggerLookup[logType].Error(message);
        }

        public void Fatal(LogType logType, string message)
        {
            loggerLookup[logType].Fatal(message);
        }

        [Conditional("DEBUG")]
        private void LogToDebugWindowIfEnabled(string message)
        {
        }

        public string GetUserLogPath(LogType logType)
        {
            return loggerLookup[logType].UserLogPath;
        }

        #endregion

        #region ILogFileManager Members

        public string LogFileFormat { get; }

        public string GetArchivedLogFileFormat(LogType logType)
        {
            return loggerLookup[logType].GetArchivedLogFileFormat();
        }

        /// <summary>
        /// Moves writing to the other file slot. After this, GetArchivedLogFileFormat points at the
        /// slot just left.
        /// </summary>
        public void SwitchBetweenFileTarget(LogType logType)
        {
            loggerLookup[logType].SwitchBetweenFileTarget();
        }

        #endregion

        public virtual void ConfigureLoggers()
        {
            // Each call builds a new configuration and replaces the previous global one, instead
            // of adding to it.
            configuration = new LoggingConfiguration();
            foreach (INamedNLogLogger namedLogger in loggerLookup.Values)
            {
                // Legacy keeps Debug messages. The other channels start at Info, so their Debug
                // calls are dropped.
                LogLevel minLevel = namedLogger.Name == "Legacy" ? LogLevel.Debug : LogLevel.Info;
                namedLogger.AddToLoggingConfiguration(configuration, minLevel);
            }

            // Assigning this activates the targets and rules for every NLog logger in the process.
            LogManager.Configuration = configuration;
        }
    }
}
