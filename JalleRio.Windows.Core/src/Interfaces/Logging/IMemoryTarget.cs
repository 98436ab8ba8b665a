/*
 * Exposes a ConcurrentQueue of log messages; it has no [InheritedExport], so implementers are not
 * exported through this contract.
 */
using System.Collections.Concurrent;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    public interface IMemoryTarget
    {
        ConcurrentQueue<string> LogMessageQueue { get; }
    }
}
