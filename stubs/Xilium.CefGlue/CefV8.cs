// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// The render process's script values, held in memory: primitives, objects (a property bag), arrays
// and functions that call their native handler. No JavaScript engine runs: a context only tracks
// which one is entered, and evaluating script fails.
using System;
using System.Collections.Generic;

namespace Xilium.CefGlue
{
    public sealed class CefV8Context
    {
        [ThreadStatic]
        private static Stack<CefV8Context> entered;

        /// <summary>
        /// The context most recently entered on this thread and not yet exited, or null.
        /// </summary>
        public static CefV8Context GetCurrentContext()
        {
            return entered != null && entered.Count > 0 ? entered.Peek() : null;
        }

        public bool Enter()
        {
            (entered = entered ?? new Stack<CefV8Context>()).Push(this);
            return true;
        }

        public bool Exit()
        {
            if (GetCurrentContext() != this)
            {
                return false;
            }

            entered.Pop();
            return true;
        }

        public bool TryEval(string code, out CefV8Value retval, out CefV8Exception exception)
        {
            retval = null;
            exception = new CefV8Exception("No JavaScript engine runs in this stand-in.");
            return false;
        }
    }

    public sealed class CefV8Exception
    {
        internal CefV8Exception(string message)
        {
            this.Message = message;
        }

        public string Message { get; }
        public string SourceLine { get; }
        public string ScriptResourceName { get; }
        public int LineNumber { get; }
        public int StartPosition { get; }
        public int EndPosition { get; }
        public int StartColumn { get; }
        public int EndColumn { get; }
    }

    public enum CefV8PropertyAttribute
    {
        None = 0
    }

    public sealed class CefV8Value
    {
        private enum Kind { Undefined, Null, Bool, Int, Double, String, Object, Array, Function }

        private readonly Kind kind;
        private readonly bool boolValue;
        private readonly double number;
        private readonly string text;
        private readonly Dictionary<string, CefV8Value> properties;
        private readonly List<CefV8Value> elements;
        private readonly CefV8Handler handler;

        private CefV8Value(Kind kind, bool boolValue = false, double number = 0, string text = null, CefV8Handler handler = null)
        {
            this.kind = kind;
            this.boolValue = boolValue;
            this.number = number;
            this.text = text;
            this.handler = handler;
            if (this.IsObject)
            {
                this.properties = new Dictionary<string, CefV8Value>();
            }

            if (kind == Kind.Array)
            {
                this.elements = new List<CefV8Value>();
            }
        }

        /// <summary>
        /// Properties live in the object's own bag; the accessor is not consulted for them.
        /// </summary>
        public static CefV8Value CreateObject(CefV8Accessor accessor)
        {
            return new CefV8Value(Kind.Object);
        }

        public static CefV8Value CreateInt(int value)
        {
            return new CefV8Value(Kind.Int, number: value);
        }

        public static CefV8Value CreateDouble(double value)
        {
            return new CefV8Value(Kind.Double, number: value);
        }

        public static CefV8Value CreateBool(bool value)
        {
            return new CefV8Value(Kind.Bool, boolValue: value);
        }

        public static CefV8Value CreateString(string value)
        {
            return new CefV8Value(Kind.String, text: value);
        }

        /// <summary>
        /// An array of that many undefined elements.
        /// </summary>
        public static CefV8Value CreateArray(int length)
        {
            var array = new CefV8Value(Kind.Array);
            for (int i = 0; i < length; i++)
            {
                array.elements.Add(new CefV8Value(Kind.Undefined));
            }

            return array;
        }

        public static CefV8Value CreateNull()
        {
            return new CefV8Value(Kind.Null);
        }

        public static CefV8Value CreateFunction(string name, CefV8Handler handler)
        {
            return new CefV8Value(Kind.Function, text: name, handler: handler);
        }

        public bool IsUndefined { get { return this.kind == Kind.Undefined; } }
        public bool IsBool { get { return this.kind == Kind.Bool; } }
        public bool IsInt { get { return this.kind == Kind.Int; } }
        public bool IsDouble { get { return this.kind == Kind.Double; } }
        public bool IsString { get { return this.kind == Kind.String; } }
        public bool IsArray { get { return this.kind == Kind.Array; } }
        public bool IsFunction { get { return this.kind == Kind.Function; } }

        /// <summary>
        /// As in script, arrays and functions are objects too.
        /// </summary>
        public bool IsObject { get { return this.kind == Kind.Object || this.kind == Kind.Array || this.kind == Kind.Function; } }

        public bool GetBoolValue() { return this.boolValue; }
        public int GetIntValue() { return (int)this.number; }
        public double GetDoubleValue() { return this.number; }
        public string GetStringValue() { return this.kind == Kind.String ? this.text : null; }
        public int GetArrayLength() { return this.elements == null ? 0 : this.elements.Count; }

        /// <summary>
        /// A missing property reads as undefined; a value that is no object has none and gives null.
        /// </summary>
        public CefV8Value GetValue(string key)
        {
            if (this.properties == null)
            {
                return null;
            }

            CefV8Value value;
            return this.properties.TryGetValue(key, out value) ? value : new CefV8Value(Kind.Undefined);
        }

        public CefV8Value GetValue(int index)
        {
            if (this.elements == null)
            {
                return null;
            }

            return index >= 0 && index < this.elements.Count ? this.elements[index] : new CefV8Value(Kind.Undefined);
        }

        public bool SetValue(string key, CefV8Value value, CefV8PropertyAttribute attribute)
        {
            if (this.properties == null)
            {
                return false;
            }

            this.properties[key] = value;
            return true;
        }

        /// <summary>
        /// As in script, writing past the end grows the array, with undefined in between.
        /// </summary>
        public bool SetValue(int index, CefV8Value value)
        {
            if (this.elements == null || index < 0)
            {
                return false;
            }

            while (this.elements.Count <= index)
            {
                this.elements.Add(new CefV8Value(Kind.Undefined));
            }

            this.elements[index] = value;
            return true;
        }

        /// <summary>
        /// Calls the function's native handler with its name. An exception that the handler reports
        /// is thrown into script, so the call gives null; an unhandled call or no value gives undefined.
        /// </summary>
        public CefV8Value ExecuteFunction(CefV8Value obj, CefV8Value[] arguments)
        {
            if (this.handler == null)
            {
                return null;
            }

            CefV8Value returnValue;
            string exception;
            var handled = this.handler.Call(this.text, obj, arguments, out returnValue, out exception);
            if (exception != null)
            {
                return null;
            }

            return handled && returnValue != null ? returnValue : new CefV8Value(Kind.Undefined);
        }

        public CefV8Value ExecuteFunctionWithContext(CefV8Context context, CefV8Value obj, CefV8Value[] arguments)
        {
            context.Enter();
            try
            {
                return this.ExecuteFunction(obj, arguments);
            }
            finally
            {
                context.Exit();
            }
        }
    }

    public abstract class CefV8Handler
    {
        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);

        internal bool Call(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            return this.Execute(name, obj, arguments, out returnValue, out exception);
        }
    }

    public abstract class CefV8Accessor
    {
        protected abstract bool Get(string name, CefV8Value obj, out CefV8Value returnValue, out string exception);

        protected abstract bool Set(string name, CefV8Value obj, CefV8Value value, out string exception);
    }
}
