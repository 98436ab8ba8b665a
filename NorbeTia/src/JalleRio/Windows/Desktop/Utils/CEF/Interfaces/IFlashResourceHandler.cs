/*
 * Disposable CEF resource handler for the editor. It takes a process id, which can only be set,
 * and the editor view model it serves.
 */
using System;
using NorbeTia.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashResourceHandler : ICefResourceHandler, IDisposable
    {
        string ProcessId { set; }

        void SetEditorViewModel(ICoreEditorViewModel editorViewModel);
    }
}
