/*
 * Wraps one log channel. Messages go through the logger wrapper into an NLog fallback group that
 * first tries an async file target and uses the memory queue when that fails. Files alternate
 * between two slots, logmessages1 and logmessages2. SwitchBetweenFileTarget moves writing to the
 * other slot, and GetArchivedLogFileFormat returns the pattern of the slot not being written, so
 * its files can be read. The constructor sets up the targets, AddToLoggingConfiguration installs
 * them with a rule filtered to Name, and ActiveTargetFile tracks the current slot.
 */
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Logging;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    public class NamedNLogLogger : INamedNLogLogger
    {
        public const string LoggerBaseFileName = "logmessages";
        public const string FileExtension = ".txt";
        /// <summary>
        /// NLog replaces the {#####} placeholder with a five-digit archive number.
        /// </summary>
        private const string fileIdFormatString = ".{#####}";
        private const string firstLoggerFileName = LoggerBaseFileName + "1";
        private const string secondLoggerFileName = LoggerBaseFileName + "2";
        private const string fallbackGroupTargetSuffix = "FallbackGroupTarget";
        private readonly string fallbackGroupTargetName;
        private readonly string logFilePathBase;
        private readonly ILoggerWrapper loggerWrapper;
        private readonly QueueMemoryTarget memoryTarget;
        private FileTarget fileTarget;

        public NamedNLogLogger(ILoggerWrapper loggerWrapper, QueueMemoryTarget memoryTarget, string name,
            string folderName, string messageLayout, string logFilePathBase)
        {
            this.loggerWrapper = loggerWrapper;
            this.memoryTarget = memoryTarget;
            this.logFilePathBase = logFilePathBase;
            // For example, "Legacy" gives the target name "LegacyFallbackGroupTarget".
            fallbackGroupTargetName = name + fallbackGroupTargetSuffix;
            Name = name;
            MessageLayout = messageLayout;
            // The folder for this channel's files, for example root/Log/Legacy.
            UserLogPath = Path.Combine(logFilePathBase, folderName);
            ConfigureTargets();
        }

        public string Name { get; }

        public string MessageLayout { get; }

        public string UserLogPath { get; private set; }

        public string ActiveTargetFile { get; private set; }

        public FallbackGroupTarget FallbackGroupTarget { get; private set; }

        public void Info(string message)
        {
            loggerWrapper.Info(message);
        }

        public void Warn(string message)
        {
            loggerWrapper.Warn(message);
        }

        public void Debug(string message)
        {
            loggerWrapper.Debug(message);
        }

        public void Fatal(string message)
        {
            loggerWrapper.Fatal(message);
        }

        public void Error(string message)
        {
            loggerWrapper.Error(message);
        }

        public void SwitchBetweenFileTarget()
        {
            // ActiveTargetFile only ever holds the slot 1 or slot 2 name, so the else branch is
            // the switch back to slot 1.
            if (ActiveTargetFile == firstLoggerFileName)
            {
                // FileName and ArchiveFileName move together, so rollover archives keep the prefix
                // of the slot being written.
                fileTarget.FileName = Path.Combine(UserLogPath, secondLoggerFileName + FileExtension);
                fileTarget.ArchiveFileName = Path.Combine(UserLogPath, secondLoggerFileName + fileIdFormatString + FileExtension);
                ActiveTargetFile = secondLoggerFileName;
            }
            else
            {
                fileTarget.FileName = Path.Combine(UserLogPath, firstLoggerFileName + FileExtension);
                fileTarget.ArchiveFileName = Path.Combine(UserLogPath, firstLoggerFileName + fileIdFormatString +  FileExtension);
                ActiveTargetFile = firstLoggerFileName;
            }
        }

        public string GetArchivedLogFileFormat()
        {
            // After one switch the active slot is 2, so this returns "logmessages1*.txt". That
            // matches logmessages1.txt and its numbered archives.
            return string.Format("{0}*{1}", ActiveTargetFile == firstLoggerFileName ? secondLoggerFileName : firstLoggerFileName,
                FileExtension);
        }

        public void AddToLoggingConfiguration(LoggingConfiguration configuration, LogLevel minLevel)
        {
            configuration.AddTarget(fallbackGroupTargetName, FallbackGroupTarget);

            var loggingRule = CreateLoggingRule(minLevel);
            configuration.LoggingRules.Add(loggingRule);
        }

        private void ConfigureTargets()
        {
            fileTarget = CreateLoggerFileTarget(UserLogPath);
            memoryTarget.Layout = MessageLayout;

            // After a successful write, the next event tries the file target first again instead
            // of staying on the memory queue.
            FallbackGroupTarget = new FallbackGroupTarget()
            {
                ReturnToFirstOnSuccess = true
            };

            // Order sets priority: the file target first, the memory queue only as fallback.
            FallbackGroupTarget.Targets.Add(new AsyncTargetWrapper(fileTarget));
            FallbackGroupTarget.Targets.Add(memoryTarget);
            // Matches the slot 1 file names set in CreateLoggerFileTarget.
            ActiveTargetFile = firstLoggerFileName;
        }

        private LoggingRule CreateLoggingRule(LogLevel minLevel)
        {
            // All three channels use the "*" pattern. The name filter is what keeps one channel's
            // messages out of the other channels' targets.
            return new LoggingRule("*", minLevel, FallbackGroupTarget)
            {
                Filters = { new KeepLogsOnlyFromGivenLoggerFilter(Name) }
            };
        }

        private FileTarget CreateLoggerFileTarget(string userLogPath)
        {
            // Files roll over to a numbered archive above 1,000,000 bytes. KeepFileOpen false
            // makes NLog open and close the file on each write.
            return new FileTarget()
            {
                FileName = Path.Combine(userLogPath, firstLoggerFileName + FileExtension),
                ArchiveFileName = Path.Combine(userLogPath, firstLoggerFileName + fileIdFormatString + FileExtension),
                ArchiveAboveSize = 1000000L, //1 Megabyte
                ArchiveNumbering = ArchiveNumberingMode.Sequence,
                ConcurrentWrites = true,
                KeepFileOpen = false,
                Layout = MessageLayout,
                CreateDirs = true //Needed because the logger is set to write on folders that don't exist
            };
        }
    }
}
