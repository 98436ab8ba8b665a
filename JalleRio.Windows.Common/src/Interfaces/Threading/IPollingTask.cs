/*
 * Contract for a repeating task: Start takes the interval in milliseconds, the property exposes
 * the interval, and Stop returns a Task so callers can await the shutdown.
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    public interface IPollingTask
    {
        int PollingIntervalMilliseconds { get; }

        void Start(int checkIntervalMilliseconds);

        Task Stop();
    }
}
