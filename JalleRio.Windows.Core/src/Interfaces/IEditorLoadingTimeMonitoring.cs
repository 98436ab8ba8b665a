using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces
{
    /// <summary>
    /// Watches editor windows while they load; the main shell disposes it.
    /// </summary>
    [InheritedExport]
    public interface IEditorLoadingTimeMonitoring : IDisposable
    {
    }
}
