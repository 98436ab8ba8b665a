/*
 * Wraps a CEF V8 context behind the project's interface and turns its script evaluation into one
 * TryEvalResult value. The raw context stays reachable through Context.
 */
using JalleRio.Windows.Desktop.Cef.Models;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefV8ContextAdapter : JalleRio.Windows.Desktop.Cef.Interfaces.Adapters.ICefV8Context
    {
        private readonly CefV8Context context;

        public CefV8ContextAdapter(CefV8Context context)
        {
            this.context = context;
        }

        public CefV8Context Context
        {
            get { return this.context; }
        }
        
        public TryEvalResult TryEval(string code)
        {
            return this.TryEvalBase(code);
        }

        private TryEvalResult TryEvalBase(string code)
        {
            CefV8Value returnValue;
            CefV8Exception exception;
            var success = this.context.TryEval(code, out returnValue, out exception);
            // Both adapters are built whatever the outcome. Which of them wraps a usable value
            // depends on success, and CEF may leave the other out parameter null.
            var result = new TryEvalResult(success)
            {
                CefV8Exception = new CefV8ExceptionAdapter(exception),
                ReturnValue = new CefV8ValueAdapter(returnValue)
            };
            return result;
        }
    }
}
