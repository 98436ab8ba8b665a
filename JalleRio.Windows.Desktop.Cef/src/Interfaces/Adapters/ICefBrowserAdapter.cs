/*
 * Declares a wrapper that is given a CefBrowser, sends CefMessageData, and returns a disposable
 * context.
 */
using System;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefBrowserAdapter
    {
        void SetCefBrowser(CefBrowser cefBrowser);
        void SendMessage(CefMessageData messageData);
        IDisposable GetContext();
    }
}
