/*
 * Accepts every log batch, current or legacy, and reports it as sent without storing or
 * transmitting it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.FakeServices
{
	public class FakeHsLoggerService : IHsLoggerService
	{
		public Task<bool> SendLogAsync(string logBatchJson, LogType logType)
		{
			return Task.FromResult(true);
		}

		public Task<bool> SendLegacyLogAsync(IDictionary<string, string> logBatch)
		{
			return Task.FromResult(true);
		}
	}
}
