/*
 * Contract for a start/stop background poll at a fixed interval.
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface IPollingTask
	{
		int PollingIntervalMilliseconds { get; }
		void Start(int checkIntervalMilliseconds);
		Task Stop();
	}
}
