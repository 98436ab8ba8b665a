/*
 * Result holder with a success flag set at construction, plus a settable exception message and
 * returned value wrapper that stay null until assigned.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;

namespace JalleRio.Windows.Desktop.Cef.Models.Binding
{
    public class CefV8HandlerExecutionResult
    {
        public bool IsSuccessful { get; set; }
        public string ExceptionMessage { get; set; }
        public ICefV8Value ReturnValue { get; set; }

        public CefV8HandlerExecutionResult(bool isSuccessful)
        {
            IsSuccessful = isSuccessful;
        }
    }
}
