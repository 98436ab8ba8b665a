/*
 * Wraps a CEF V8 value behind the project's ICefV8Value interface, so binding code can read, write
 * and call JavaScript values without touching CEF types. Reads return new adapters around whatever
 * CEF hands back. Writes unwrap the incoming adapters through Handle, so any ICefV8Value passed in
 * must expose a real CEF value. Typed getters either convert this value itself or first look up a
 * named property and convert that.
 */
using System;
using System.Linq;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Adapters
{
    public class CefV8ValueAdapter : ICefV8Value
    {
        private readonly CefV8Value cefV8Value;

        public CefV8ValueAdapter(CefV8Value value)
        {
            this.cefV8Value = value;
        }

        /// <summary>
        /// The raw CEF value. SetValue, ExecuteFunction and ExecuteFunctionWithContext use it to
        /// unwrap the adapters passed to them.
        /// </summary>
        public CefV8Value Handle
        {
            get { return cefV8Value;  }
        }

        public ICefV8Value GetValue(string name)
        {
            // A fresh adapter is returned on each call, so two reads of the same property give two
            // distinct adapter objects.
            return new CefV8ValueAdapter(this.GetRealValue(name)); ;
        }

        public ICefV8Value GetValue(int index)
        {
            return new CefV8ValueAdapter(this.cefV8Value.GetValue(index));
        }
        
        public void SetValue(string name, ICefV8Value value)
        {
            this.cefV8Value.SetValue(
                name,
                value.Handle,
                CefV8PropertyAttribute.None);
        }

        public void SetValue(int index, ICefV8Value value)
        {
            this.cefV8Value.SetValue(index, value.Handle);
        }

        public bool IsInt
        {
            get { return this.cefV8Value.IsInt; }
        }

        public bool IsDouble
        {
            get { return this.cefV8Value.IsDouble; }
        }

        public bool IsString
        {
            get { return this.cefV8Value.IsString; }
        }

        public bool IsBool
        {
            get { return this.cefV8Value.IsBool; }
        }

        public bool IsArray
        {
            get { return this.cefV8Value.IsArray; }
        }

        public bool IsObject
        {
            get { return this.cefV8Value.IsObject; }
        }

        public bool IsFunction
        {
            get { return this.cefV8Value.IsFunction; }
        }

        public bool IsUndefined
        {
            get { return this.cefV8Value.IsUndefined; }
        }

        public double GetDoubleValue()
        {
            return this.cefV8Value.GetDoubleValue();
        }

        public int GetIntValue()
        {
            return this.cefV8Value.GetIntValue();
        }

        public int GetIntValue(string name)
        {
            // Reads the named property and converts it to int in one step, the same path
            // GetRealValue gives the bool and string overloads.
            return this.cefV8Value.GetValue(name).GetIntValue();
        }

        public bool GetBoolValue()
        {
            return this.cefV8Value.GetBoolValue();
        }

        public bool GetBoolValue(string name)
        {
            return this.GetRealValue(name).GetBoolValue();
        }

        public string GetStringValue()
        {
            return this.cefV8Value.GetStringValue();
        }

        public string GetStringValue(string name)
        {
            return this.GetRealValue(name).GetStringValue();
        }

        public int GetArrayLength()
        {
            return this.cefV8Value.GetArrayLength();
        }

        private CefV8Value GetRealValue(string name)
        {
            return this.cefV8Value.GetValue(name);
        }

        public void AttachMethod(string methodName, CefV8Handler methodHandler)
        {
            // Only a real object can carry a named function property. An empty name, a missing
            // handler or a non-object value each raise a bare ArgumentException.
            if (string.IsNullOrEmpty(methodName) || methodHandler == null || !this.cefV8Value.IsObject)
            {
                throw new ArgumentException();
            }

            // The function is created with the same name it is stored under, so calling
            // obj.methodName() from script reaches methodHandler with that name.
            var function = CefV8Value.CreateFunction(methodName, methodHandler);
            this.cefV8Value.SetValue(methodName, function, CefV8PropertyAttribute.None);
        }

        public ICefV8Value ExecuteFunction(ICefV8Value obj, ICefV8Value[] arguments)
        {
            // Arguments are unwrapped in order. obj is passed as the receiver, the value that this
            // refers to inside the function.
            CefV8Value[] cefArguments = arguments.Select(x => x.Handle).ToArray();
            return new CefV8ValueAdapter(this.cefV8Value.ExecuteFunction(obj.Handle, cefArguments));
        }

        public ICefV8Value ExecuteFunctionWithContext(ICefV8Context context, ICefV8Value obj, ICefV8Value[] arguments)
        {
            CefV8Value[] cefArguments = arguments.Select(x => x.Handle).ToArray();
            return new CefV8ValueAdapter(this.cefV8Value.ExecuteFunctionWithContext(context.Context, obj.Handle, cefArguments));
        }
    }
}
