/*
 * Disposable result of an acquisition attempt. IsAcquired tells whether the attempt succeeded.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    public interface ISingleExecutionAttempt : IDisposable
    {
        bool IsAcquired { get; }
    }
}
