/*
 * Serializes work on a file path across threads in this process; paths that differ only in case
 * share one lock. The event starts signalled, so the first holder passes at once; later callers
 * block until Dispose signals it again.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace JalleRio.Windows.Desktop.Utils
{
	public class FileLock : IDisposable
	{
		private static readonly ConcurrentDictionary<string, AutoResetEvent> Locks = new ConcurrentDictionary<string, AutoResetEvent>();

		private readonly AutoResetEvent autoResetEvent;

		public FileLock(string filePath)
		{
			var filePathKey = filePath.ToUpperInvariant();
			autoResetEvent = Locks.GetOrAdd(filePathKey, new AutoResetEvent(true));
			autoResetEvent.WaitOne();
		}

		public void Dispose()
		{
			autoResetEvent.Set();
		}
	}
}
