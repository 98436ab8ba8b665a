/*
 * MEF-exported logger that writes ILogEntry objects at info, warn, debug or error level, or
 * through the level-less Log call.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Logging.Interfaces
{
    [InheritedExport]
	public interface ILegacyLoggingManager
	{
		void Info(ILogEntry logEntry);
		void Warn(ILogEntry logEntry);
		void Debug(ILogEntry logEntry);
		void Error(ILogEntry logEntry);
        void Log(ILogEntry logEntry);
	}
}
