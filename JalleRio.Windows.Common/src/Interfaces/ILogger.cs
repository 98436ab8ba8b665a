/*
 * Logging contract with one method per severity, each tagged with a LogType category.
 */
using JalleRio.Windows.Common.Logging;

namespace JalleRio.Windows.Common.Interfaces
{
	/// <summary>
	/// Severities in ascending order are Debug, Info, Warn, Error and Fatal; callers choose the
	/// method, and the interface does no filtering.
	/// </summary>
	public interface ILogger
	{
		void Info(LogType logType, string message);
		void Warn(LogType logType, string message);
		void Debug(LogType logType, string message);
		void Error(LogType logType, string message);
		void Fatal(LogType logType, string message);
	}
}
