/*
 * Chooses the log severity for an entry from its status value.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Common.Logging.Utils
{
	public static class LoggingManagerExtensions
	{
		/// <summary>
		/// Logs Failed entries as Error and every other status, including unknown ones, as Info,
		/// passing the extra fields through.
		/// </summary>
		public static void LogBasedOnStatusValue(this ILoggingManager loggingManager, StatusLogFieldValues statusValue, ILogEntry logEntry, params ILogField[] additionalLogFields)
		{
			if (statusValue == StatusLogFieldValues.Failed)
			{
				loggingManager.Error(logEntry, additionalLogFields);
			}
			else
			{
				loggingManager.Info(logEntry, additionalLogFields);
			}
		}
	}
}
