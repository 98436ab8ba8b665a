/*
 * Bridges CEF property-accessor callbacks to a NativeSideJsObject. Each Get or Set from script is
 * rewrapped in adapters and handed to the object's own Get or Set, and the result is unwrapped
 * back into CEF values.
 */
using JalleRio.Windows.Desktop.Cef.Utils.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public class CefV8AccessorProxy : CefV8Accessor
    {
        private readonly NativeSideJsObject jsObject;

        public CefV8AccessorProxy(NativeSideJsObject jsObject)
        {
            this.jsObject = jsObject;
        }

        protected override bool Get(string name, CefV8Value obj, out CefV8Value returnValue, out string exception)
        {
            // invoke with adapters as parameters
            var cefV8ValueAdapter = new CefV8ValueAdapter(obj);
            JalleRio.Windows.Desktop.Cef.Interfaces.Adapters.ICefV8Value returnValueAdapter;
            var success = this.jsObject.Get(name, cefV8ValueAdapter, out returnValueAdapter, out exception);

            // get back the native value
            returnValue = returnValueAdapter == null ? null : returnValueAdapter.Handle;
            return success;
        }

        protected override bool Set(string name, CefV8Value obj, CefV8Value value, out string exception)
        {
            // invoke with adapters as parameters
            var cefV8ValueAdapter = new CefV8ValueAdapter(obj);
            var valueCefV8ValueAdapter = new CefV8ValueAdapter(value);
            // The success flag and exception text pass through unchanged.
            var success = this.jsObject.Set(name, cefV8ValueAdapter, valueCefV8ValueAdapter, out exception);
            return success;
        }
    }
}
