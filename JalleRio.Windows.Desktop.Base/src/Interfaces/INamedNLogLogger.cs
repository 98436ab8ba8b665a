/*
 * Declares one named NLog logger. It writes messages at five levels and exposes its active target
 * file, fallback group target and user log path. It can switch its file target and adds itself to
 * a LoggingConfiguration at a given minimum level.
 */
using NLog.Config;
using NLog;
using NLog.Targets.Wrappers;
using JalleRio.Windows.Desktop.Utils.Logging;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface INamedNLogLogger
    {
        string ActiveTargetFile { get; }

        FallbackGroupTarget FallbackGroupTarget { get; }

        string Name { get; }

        string UserLogPath { get; }

        void Info(string message);

        void Warn(string message);

        void Debug(string message);

        void Fatal(string message);

        void Error(string message);

        /// <summary>
        /// Unlike INLogLogger, the switch and archive methods here take no LogType argument.
        /// </summary>
        void SwitchBetweenFileTarget();

        string GetArchivedLogFileFormat();

        void AddToLoggingConfiguration(LoggingConfiguration configuration, LogLevel minLevel);
    }
}
