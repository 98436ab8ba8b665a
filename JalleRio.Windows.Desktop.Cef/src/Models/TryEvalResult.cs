/*
 * Outcome of evaluating code, with a success flag set by the constructor plus an exception wrapper
 * and a returned value that stay null unless assigned.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;

namespace JalleRio.Windows.Desktop.Cef.Models
{
    public class TryEvalResult
    {
        public bool IsSuccessful { get; set; }
        public ICefV8Exception CefV8Exception { get; set; }
        public ICefV8Value ReturnValue { get; set; }

        public TryEvalResult(bool isSuccessful)
        {
            IsSuccessful = isSuccessful;
        }
    }
}
