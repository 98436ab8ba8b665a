/*
 * Holds a log message and its key-value data; both start null.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Core.Models.Logging
{
    public class LegacyMemoryLogEntry
    {
        public IDictionary<string, string> LogData { get; set; }
        public string LogMessage { get; set; }
    }
}
