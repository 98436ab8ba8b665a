/*
 * Declares a wrapper that exposes a raw CefV8Context and evaluates code into a TryEvalResult.
 */
using JalleRio.Windows.Desktop.Cef.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefV8Context
    {
        CefV8Context Context { get; }
        TryEvalResult TryEval(string code);
    }
}
