/*
 * MEF-exported contract holding a settable CEF request handler and starting disposal, with the
 * browser's own dispose passed in as a callback.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface ILorvinoCefBrowserDisposer
    {
        Utils.CEF.Interfaces.ICefRequestHandler RequestHandler { get; set; }

        void StartDisposing(Action browserDispose);
    }
}
