/*
 * Two closing contracts for editors. The plain interface lists the close, retry and go-back
 * actions, and the generic one adds SetEditorViewModel. Only the generic interface carries
 * [InheritedExport], so MEF exports implementers under IEditorClosingHandler<T>.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface IEditorClosingHandler
    {
        bool CanClose();
        void CloseAnyway();
        void GoBackToEditor();
        void RetrySave();
        void CloseEditorWindow();

        void HandleEditorClosing();
    }

    [InheritedExport]
    public interface IEditorClosingHandler<T> : IEditorClosingHandler
        where T : IEditorViewModel
    {
        void SetEditorViewModel(T editorViewModel);
    }
}
