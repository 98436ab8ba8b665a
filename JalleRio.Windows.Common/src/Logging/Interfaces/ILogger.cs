/*
 * MEF-exported logger with five severity levels. Every message is tagged with a LogType.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    [InheritedExport]
    public interface ILogger
    {
        void Info(LogType logType, string message);
        void Warn(LogType logType, string message);
        void Debug(LogType logType, string message);
        void Error(LogType logType, string message);
        void Fatal(LogType logType, string message);
    }
}
