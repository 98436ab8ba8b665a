/*
 * Wires the editor's browser request handling to one Flash resource handler. The base handler
 * receives it, this class keeps it to forward the editor view model, and the constructor gives it
 * a random ProcessId from the key generator called with 8.
 */
using CefGlue = global::Xilium.CefGlue;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Common.Interfaces;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashRequestHandler : BaseCefRequestHandler, IEditorCefRequestHandler<ICoreEditorViewModel>
    {
        private readonly IFlashResourceHandler flashResourceHandler;

        public FlashRequestHandler(IFlashResourceHandler flashResourceHandler, IKeyGenerator keyGenerator) 
            : base(flashResourceHandler)
        {
            this.flashResourceHandler = flashResourceHandler;
            this.flashResourceHandler.ProcessId = keyGenerator.GenerateRandomKey(8);
        }

        public void SetEditorViewModel(ICoreEditorViewModel editorViewModel)
        {
            flashResourceHandler.SetEditorViewModel(editorViewModel);
        }
    }
}
