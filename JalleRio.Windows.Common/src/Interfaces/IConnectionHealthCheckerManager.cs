/*
 * Starts connection health checking and signals when the connection returns after sleep.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
	public interface IConnectionHealthCheckerManager
	{
		Task StartConnectionHealthChecker();
		IObservable<Unit> ConnectionRestoredAfterSleep { get; }
	}
}
