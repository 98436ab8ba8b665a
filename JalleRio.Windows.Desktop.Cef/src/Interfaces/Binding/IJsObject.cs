/*
 * Declares an object that exposes its underlying V8 value wrapper.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;

namespace JalleRio.Windows.Desktop.Cef.Interfaces.Binding
{
    public interface IJsObject
    {
        ICefV8Value Handle { get; }
    }
}
