/*
 * Disposable resource handler for legacy logs, tied to a settable process id.
 */
using System;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashLegacyLogHandler : IResourceHandler, IDisposable
    {
        string ProcessId { get; set; }
    }
}
