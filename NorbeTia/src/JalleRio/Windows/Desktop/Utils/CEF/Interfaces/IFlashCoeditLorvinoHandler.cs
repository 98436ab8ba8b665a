/*
 * A resource handler typed to the core editor view model, nothing added.
 */
using System;
using NorbeTia.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashCoeditLorvinoHandler : IResourceHandler<ICoreEditorViewModel>, IDisposable
    {
    }
}
