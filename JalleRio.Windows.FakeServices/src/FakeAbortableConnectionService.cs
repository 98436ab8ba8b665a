/*
 * Stands in for a connection service: every connect succeeds at once, and both abort calls do
 * nothing.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.FakeServices
{
	public class FakeAbortableConnectionService : IAbortableConnectionService
	{
		public Task<bool> Connect(string url, int connectionTimeoutMilliseconds)
		{
			return Task.FromResult(true);
		}

		public void Abort()
		{ }

		public void ResetAbort()
		{ }
	}
}
