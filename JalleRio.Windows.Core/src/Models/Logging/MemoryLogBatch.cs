/*
 * Holds a list of log messages and one log string; both start null.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Core.Models.Logging
{
    public class MemoryLogBatch
    {
        public List<string> LogMessageBatch { get; set; }
        public string Log { get; set; }
    }
}
