/*
 * Base for V8 objects whose methods and properties are served by .NET code. The first constructor
 * wires a function proxy and an accessor proxy back to this instance, so script calls land in the
 * abstract Execute and property access lands in Get and Set. AttachMethods then exposes the named
 * methods on the handle.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public abstract class NativeSideJsObject : JsObjectBase
    {
        protected CefV8Handler FunctionHandler { get; set; }

        protected CefV8Accessor FieldAccessorHandler { get; set; }

        protected NativeSideJsObject(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor)
            : base(cefV8ValueFactory, cefV8ContextAccessor)
        {
            this.FunctionHandler = new CefV8HandlerProxy(this);
            this.FieldAccessorHandler = new CefV8AccessorProxy(this);
        }

        /// <summary>
        /// Leaves FunctionHandler null unless a derived class sets it. AttachMethods then fails,
        /// because AttachMethod rejects a null handler.
        /// </summary>
        protected NativeSideJsObject(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, ICefV8Value handle)
            : base(cefV8ValueFactory, cefV8ContextAccessor, handle)
        {

        }

        protected void AttachMethods(params string[] methodNames)
        {
            foreach (var methodName in methodNames)
            {
                if (string.IsNullOrEmpty(methodName))
                {
                    throw new System.ArgumentException();
                }
                
                this.Handle.AttachMethod(methodName, this.FunctionHandler);
            }
        }

        public abstract bool Execute(string name, ICefV8Value obj, ICefV8Value[] arguments, out ICefV8Value @returnValue, out string exception);
        
        public bool Get(string fieldName, ICefV8Value obj, out ICefV8Value returnValue, out string exception)
        {
            // Ignores obj and reads the property straight from this object's own handle; it always
            // reports success.
            returnValue = this.Get(fieldName);
            exception = null;
            return true;
        }

        public bool Set(string fieldName, ICefV8Value obj, ICefV8Value value, out string exception)
        {
            this.Set(fieldName, value);
            exception = null;
            return true;
        }
    }
}
