/*
 * Declares a wrapper over a CefV8Value. It reads and writes properties by name or elements by
 * index, tests the value's kind, converts it to .NET types, attaches native handlers and calls the
 * value as a function. Property reads and calls return further wrappers, and Handle still exposes
 * the raw value.
 */
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Interfaces.Adapters
{
    public interface ICefV8Value
    {
        CefV8Value Handle { get; }

        ICefV8Value GetValue(string name);
        ICefV8Value GetValue(int index);
        void SetValue(string name, ICefV8Value value);
        void SetValue(int index, ICefV8Value value);

        bool IsInt { get; }
        bool IsDouble { get; }
        bool IsString { get; }
        bool IsBool { get; }
        bool IsArray { get; }
        bool IsObject { get; }
        bool IsFunction { get; }
        bool IsUndefined { get; }

        double GetDoubleValue();
        int GetIntValue();
        int GetIntValue(string name);
        bool GetBoolValue();
        bool GetBoolValue(string name);
        string GetStringValue();
        string GetStringValue(string name);

        int GetArrayLength();

        void AttachMethod(string methodName, CefV8Handler methodHandler);

        ICefV8Value ExecuteFunction(ICefV8Value obj, ICefV8Value[] arguments);
        /// <summary>
        /// Unlike ExecuteFunction, this takes a context wrapper to run the call in.
        /// </summary>
        ICefV8Value ExecuteFunctionWithContext(ICefV8Context context, ICefV8Value obj, ICefV8Value[] arguments);
    }
}
