/*
 * MEF-exported async lock. LockAsync yields an IDisposable that stands for the held lock and can
 * be cancelled while waiting.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    [InheritedExport]
	public interface IAsyncLock
	{
		Task<IDisposable> LockAsync(CancellationToken cancellationToken);
	}
}
