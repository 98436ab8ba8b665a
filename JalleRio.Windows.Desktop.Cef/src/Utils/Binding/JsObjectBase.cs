/*
 * Base for .NET classes backed by a V8 object: every field lives as a property on the wrapped
 * handle, not in a .NET field. Typed setters build V8 values through the factory and store them
 * with Set. Typed getters read the named property and convert it through the handle's adapter
 * methods. Derived classes either create a fresh V8 object or wrap one that already exists.
 */
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Interfaces.Binding;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public abstract class JsObjectBase : IJsObject
    {
        protected readonly ICefV8ValueFactory cefV8ValueFactory;
        protected readonly ICefV8ContextAccessor cefV8ContextAccessor;
        private readonly ICefV8Value cefV8Handle;

        protected JsObjectBase(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor)
            : this(cefV8ValueFactory, cefV8ContextAccessor, cefV8ValueFactory.CreateObject(null))
        {                

        }

        protected JsObjectBase(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, ICefV8Value handle)
        {
            this.cefV8ValueFactory = cefV8ValueFactory;
            this.cefV8ContextAccessor = cefV8ContextAccessor;
            this.cefV8Handle = handle;
        }

        public ICefV8Value Handle
        {
            get { return this.cefV8Handle; }
        }

        protected void Set(string name, ICefV8Value value)
        {
            // Replaces any earlier value stored under the same name.
            this.Handle.SetValue(name, value);
        }

        protected ICefV8Value Get(string fieldName)
        {
            return this.Handle.GetValue(fieldName);
        }

        #region string

        public void SetString(string fieldName, string value)
        {
            this.Set(fieldName, this.cefV8ValueFactory.CreateString(value));
        }

        public string GetString(string fieldName)
        {
            // Reads the property and converts it in one call; no type check happens here.
            return this.Handle.GetStringValue(fieldName);
        }

        #endregion

        #region bool
        
        public void SetBool(string fieldName, bool value)
        {
            this.Set(fieldName, this.cefV8ValueFactory.CreateBool(value));
        }

        public bool GetBool(string fieldName)
        {
            return this.Handle.GetBoolValue(fieldName);
        }

        #endregion

        #region int

        public void SetInt(string fieldName, int value)
        {
            this.Set(fieldName, this.cefV8ValueFactory.CreateInt(value));
        }

        public int GetInt(string fieldName)
        {
            return this.Handle.GetIntValue(fieldName);
        }

        #endregion
    }
}
