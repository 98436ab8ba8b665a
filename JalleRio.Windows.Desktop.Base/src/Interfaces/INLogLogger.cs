/*
 * MEF-exported extension of ILogger for NLog: it exposes a log file format and, per LogType,
 * switches the file target and returns archived file formats and user log paths.
 */
using System.ComponentModel.Composition;
using NLog.Targets.Wrappers;

using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface INLogLogger : ILogger
    {
        string LogFileFormat { get; }

        void SwitchBetweenFileTarget(LogType logType);

        string GetArchivedLogFileFormat(LogType logType);

        string GetUserLogPath(LogType logType);
    }
}
