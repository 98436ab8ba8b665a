/*
 * Polling task that tracks whether the connection is online and publishes each change.
 */
using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface IConnectionHealthChecker : IPollingTask
	{
		bool IsOnline { get; }
		IObservable<bool> StatusChanged { get; }
		Task CheckForFirstStatusAsync();
	}
}
