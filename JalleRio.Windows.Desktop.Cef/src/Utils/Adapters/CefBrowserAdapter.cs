/*
 * Wraps a CEF browser so callers can send process messages to the browser process and briefly
 * enter the main frame's V8 context. SetCefBrowser must run before any other member, because every
 * other member reads the stored browser. A message is built either from a message type plus
 * loosely typed arguments, which SetArgument packs one at a time, or from a CefMessageData that
 * builds its own CefProcessMessage.
 */
using System;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Models.Messaging;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefBrowserAdapter : ICefBrowserAdapter
    {
        /// <summary>
        /// Null until SetCefBrowser is called; SendMessage and GetContext both dereference it.
        /// </summary>
        private CefBrowser browser;

        public void SetCefBrowser(CefBrowser cefBrowser)
        {
            this.browser = cefBrowser;
        }

        public void SendMessage(CefMessageType messageType, params object[] arguments)
        {
            // The enum member's name becomes the message name. Each argument keeps its position,
            // so arguments[0] goes to list slot 0, and so on.
            CefProcessMessage cefMessage = CefProcessMessage.Create(messageType.ToString());
            for (int index = 0; index < arguments.Length; index++)
            {
                this.SetArgument(cefMessage.Arguments, index, arguments[index]);  
            }

            this.browser.SendProcessMessage(CefProcessId.Browser, cefMessage);
        }

        public void SendMessage(CefMessageData messageData)
        {
            CefProcessMessage cefMessage = messageData.CreateCefProcessMessage();
            this.browser.SendProcessMessage(CefProcessId.Browser, cefMessage);
        }

        private void SetArgument(CefListValue arguments, int index, object argument)
        {
            if (argument is string)
            {
                arguments.SetString(index, argument as string);
                return;
            }

            // Enums are unboxed straight to int, which matches enums whose underlying type is int.
            if (argument is int || argument is Enum)
            {
                arguments.SetInt(index, (int)argument);
                return;
            }

            if (argument is bool)
            {
                arguments.SetBool(index, (bool)argument);
                return;
            }

            throw new ArgumentException(string.Format("Argument type {0} is not supported.", argument.GetType().ToString()));                
        }

        public IDisposable GetContext()
        {
            // Dispose the result to leave the context again; a using block keeps Enter and Exit
            // paired.
            return new BrowserMainContext(this.browser.GetMainFrame().V8Context);
        }

        private class BrowserMainContext : IDisposable
        {
            private readonly CefV8Context context;

            public BrowserMainContext(CefV8Context context)
            {
                this.context = context;
                this.context.Enter();
            }

            public void Dispose()
            {
                this.context.Exit();
            }
        }
    }
}
