/*
 * MEF-exported ICefRequestHandler bound to an editor view model type T, which is passed in through
 * SetEditorViewModel.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface IEditorCefRequestHandler<T> : ICefRequestHandler where T : IEditorViewModel
    {
        void SetEditorViewModel(T editorViewModel);
    }
}
