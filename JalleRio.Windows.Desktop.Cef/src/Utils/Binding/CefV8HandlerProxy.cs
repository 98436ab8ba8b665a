/*
 * Routes CEF function calls to a NativeSideJsObject. The receiver and each argument are wrapped in
 * adapters and the object's Execute runs. Its returned adapter is unwrapped back to a CEF value,
 * with null passing through as null.
 */
using JalleRio.Windows.Desktop.Cef.Utils.Adapters;
using Xilium.CefGlue;
using System.Linq;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public class CefV8HandlerProxy : CefV8Handler
    {
        private readonly NativeSideJsObject jsObject;

        public CefV8HandlerProxy(NativeSideJsObject jsObject)
        {
            this.jsObject = jsObject;            
        }

        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            // invoke with adapters as parameters
            var cefV8ValueAdapter = new CefV8ValueAdapter(obj);
            // Arguments keep their order, so arguments[0] in script is argumentsAdapters[0] in
            // Execute.
            var argumentsAdapters = arguments.Select(x => new CefV8ValueAdapter(x)).ToArray();
            JalleRio.Windows.Desktop.Cef.Interfaces.Adapters.ICefV8Value returnValueAdapter;
            var success = this.jsObject.Execute(name, cefV8ValueAdapter, argumentsAdapters, out returnValueAdapter, out exception);

            // get back the native value
            returnValue = returnValueAdapter == null ? null : returnValueAdapter.Handle;
            return success;
        }
    }
}
