/*
 * Holds log messages in a thread-safe ConcurrentQueue and returns them as LegacyMemoryLogEntry
 * items. Messages can be pushed back one at a time or as a sequence.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface ILegacyMemoryLogManager
    {
        ConcurrentQueue<string> LogMessageQueue { get; }
        IEnumerable<LegacyMemoryLogEntry> GetLogEntries();
        void PushBackLogMessage(string logMessage);
        void PushBackLogMessages(IEnumerable<string> logMessages);
    }
}
