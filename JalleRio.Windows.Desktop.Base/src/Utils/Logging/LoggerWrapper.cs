/*
 * Adapts an NLog Logger to ILoggerWrapper by passing each message, unchanged, to the NLog method
 * of the same level, adding no formatting, filtering or exception handling of its own.
 */
using JalleRio.Windows.Logging;

using NLog;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
	public class LoggerWrapper : ILoggerWrapper
	{
		private readonly Logger logger;

		public LoggerWrapper(NLog.Logger logger)
		{
			this.logger = logger;
		}

		public void Info(string message)
		{
			logger.Info(message);
		}

		public void Warn(string message)
		{
			logger.Warn(message);
		}

		public void Debug(string message)
		{
			logger.Debug(message);
		}

		public void Fatal(string message)
		{
			logger.Fatal(message);
		}

		public void Error(string message)
		{
			logger.Error(message);
		}
	}
}
