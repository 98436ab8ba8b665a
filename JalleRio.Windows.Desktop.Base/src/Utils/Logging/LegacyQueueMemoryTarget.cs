/*
 * Queue memory target that is also exposed through the legacy memory-target interface.
 */
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
	public class LegacyQueueMemoryTarget : QueueMemoryTarget, ILegacyMemoryTarget
	{
	}
}
