/*
 * Declares creation of wrapped V8 values: objects built with an accessor, ints, doubles, booleans,
 * strings, arrays of a given length, and null.
 */
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefV8ValueFactory
    {
        ICefV8Value CreateObject(CefV8Accessor accessor);
        ICefV8Value CreateInt(int value);
        ICefV8Value CreateDouble(double value);
        ICefV8Value CreateBool(bool value);
        ICefV8Value CreateString(string value);
        ICefV8Value CreateArray(int length);
        ICefV8Value CreateNull();
    }
}
