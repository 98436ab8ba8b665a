/*
 * Base for typed message payloads, created empty for sending or filled from received arguments.
 */
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Messaging
{
    public abstract class CefMessageData
    {
        public CefMessageData()
        {
        }

        public CefMessageData(CefListValue arguments)
        {
            // Runs before the derived constructor body, so assignments there can overwrite what
            // this call reads.
            this.GetDataFromArguments(arguments);
        }

        protected abstract void GetDataFromArguments(CefListValue arguments);

        public abstract CefProcessMessage CreateCefProcessMessage();
    }
}
