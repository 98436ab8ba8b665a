/*
 * Serves log messages from a ConcurrentQueue as MemoryLogBatch groups requested by batchSize, and
 * takes back messages as a List.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IMemoryLogManager
    {
        ConcurrentQueue<string> LogMessageQueue { get; }
        IEnumerable<MemoryLogBatch> GetLogBatches(int batchSize);
        void PushBackLogMessages(List<string> logMessages);
    }
}
