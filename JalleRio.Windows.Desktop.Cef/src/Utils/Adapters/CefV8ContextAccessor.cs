/*
 * Returns whichever V8 context CEF reports as current at the moment of the call, wrapped in the
 * project's context adapter.
 */
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefV8ContextAccessor : JalleRio.Windows.Desktop.Cef.Interfaces.Adapters.ICefV8ContextAccessor
    {
        public JalleRio.Windows.Desktop.Cef.Interfaces.Adapters.ICefV8Context GetCurrentContext()
        {
            return new CefV8ContextAdapter(CefV8Context.GetCurrentContext());
        }
    }
}
