/*
 * Creates named loggers by wrapping the NLog logger for the given name, which NLog reuses per
 * name. The memory target, folder, layout and path base are passed unchanged.
 */
using NLog;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.Logging;

namespace JalleRio.Windows.Desktop.Utils
{
	public class NamedNLogLoggerFactory : INamedNLogLoggerFactory
	{
		public INamedNLogLogger CreateNamedLogger(QueueMemoryTarget memoryTarget, string name, string folderName, string messageLayout, string logFilePathBase)
		{
			return new NamedNLogLogger(new LoggerWrapper(LogManager.GetLogger(name)), memoryTarget, name, folderName, messageLayout, logFilePathBase);
		}
	}
}
