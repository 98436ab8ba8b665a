/*
 * Contract for handling a CEF process message together with the browser adapter it arrived with.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface ICefToNativeMessageProcessor
    {
        void ProcessMessage(ICefBrowserAdapter browserWrapper, CefProcessMessage message);
    }
}
