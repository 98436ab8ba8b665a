/*
 * Implements the value factory by calling the matching static CefV8Value creator and wrapping its
 * result in a new CefV8ValueAdapter, so callers work with the interface instead of raw CefGlue
 * values. Every call returns a fresh wrapper, and the factory keeps no state between calls.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefV8ValueFactory : ICefV8ValueFactory
    {
        public ICefV8Value CreateObject(CefV8Accessor accessor)
        {
            return new CefV8ValueAdapter(CefV8Value.CreateObject(accessor));
        }

        public ICefV8Value CreateInt(int value)
        {
            return new CefV8ValueAdapter(CefV8Value.CreateInt(value));
        }

        public ICefV8Value CreateDouble(double value)
        {
            return new CefV8ValueAdapter(CefV8Value.CreateDouble(value));
        }

        public ICefV8Value CreateBool(bool value)
        {
            return new CefV8ValueAdapter(CefV8Value.CreateBool(value));
        }

        public ICefV8Value CreateString(string value)
        {
            return new CefV8ValueAdapter(CefV8Value.CreateString(value));
        }

        public ICefV8Value CreateArray(int length)
        {
            // The length sets the new array's size, and this method fills in no elements.
            return new CefV8ValueAdapter(CefV8Value.CreateArray(length));
        }

        public ICefV8Value CreateNull()
        {
            return new CefV8ValueAdapter(CefV8Value.CreateNull());
        }
    }
}
