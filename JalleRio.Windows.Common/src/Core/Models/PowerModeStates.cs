/*
 * The two power transitions pushed by ISystemEventsProvider.
 */
namespace JalleRio.Windows.Common.Core.Models
{
	public enum PowerModeStates
	{
		Resume = 0,
		Suspend = 1
	}
}
