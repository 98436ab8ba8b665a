/*
 * Contract that accepts CEF process messages and publishes the resulting message data through an
 * observable stream.
 */
using System;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface INativeToCefMessageProcessor
    {
        IObservable<CefMessageData> ResultMessageProvider { get; }
        void ProcessMessage(CefProcessMessage message);
    }
}
