/*
 * Converts between .NET values and V8 values for the binding layer, and runs bound native methods
 * on behalf of script. ToCefV8Value checks null, existing wrappers, enums and a fixed set of
 * primitives in that order. ToNative builds list or object wrappers by reflection for arrays and
 * objects. Interface targets are mapped to concrete classes through TypeMappings, which must be
 * set before any object is converted to an interface type. HandleJsFunctionCall turns every
 * failure into a false result plus a message.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Interfaces.Binding;
using JalleRio.Windows.Desktop.Cef.Models.Binding;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public static class CefV8Extensions
    {
        private static Dictionary<string, Type> typeMappings; 

        public static Dictionary<string, Type> TypeMappings
        {
            get { return typeMappings;  }
            set 
            { 
                // Write-once: after a table is stored, any further assignment throws.
                if (typeMappings == null) 
                {
                    typeMappings = value;
                }
                else
                {
                    throw new ArgumentException("Type mappings has been already set");
                }
            }
        }

        public static string ToTypeKey(this Type type)
        {
            // Namespace plus simple name. For example, an interface IFoo in namespace A.B gives
            // the key "A.B.IFoo", the format TypeMappings is looked up by.
            return type.Namespace + "." + type.Name;
        }

        public static ICefV8Value ToCefV8Value<T>(this T value, ICefV8ValueFactory cefV8ValueFactory)
        {
            if (value == null)
            {
                return cefV8ValueFactory.CreateNull();
            }

            // Values that already wrap V8 values are returned as they are instead of being
            // converted again.
            if (value is ICefV8Value)
            {
                return value as ICefV8Value;
            }

            if (value is IJsObject)
            {
                return (value as IJsObject).Handle;
            }

            if (value is Enum)
            {
                // Enums travel as their integer value, so an enum member with value 2 becomes the
                // V8 int 2.
                return Convert.ToInt32(value).ToPrimitiveCefV8Value(cefV8ValueFactory);
            }

            return value.ToPrimitiveCefV8Value(cefV8ValueFactory);
        }

        public static T ToNative<T>(this ICefV8Value value, ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, int arrayDimensions, bool isAnyType)
        {
            return (T)value.ToNativeBase<T>(cefV8ValueFactory, cefV8ContextAccessor, arrayDimensions, isAnyType);
        }

        private static ICefV8Value ToPrimitiveCefV8Value<T>(this T value, ICefV8ValueFactory cefV8ValueFactory)
        {
            var type = value.GetType();

            // Type checks are exact, so only int, double, string and bool are accepted; long,
            // float or any other type ends in NotImplementedException.
            if (type == typeof(int))
            {
                return cefV8ValueFactory.CreateInt(Convert.ToInt32(value)); 
            }

            if (type == typeof(double))
            {
                return cefV8ValueFactory.CreateDouble(Convert.ToDouble(value));
            }

            if (type == typeof(string))
            {
                return cefV8ValueFactory.CreateString(Convert.ToString(value));
            }

            if (type == typeof(bool))
            {
                return cefV8ValueFactory.CreateBool(Convert.ToBoolean(value));
            }

            throw new NotImplementedException();
        }

        private static object ToNativeBase<T>(this ICefV8Value value, ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, int arrayDimension, bool isAnyType)
        {
            // With isAnyType the raw V8 wrapper is returned unconverted, which cannot be combined
            // with array dimensions.
            if (isAnyType && arrayDimension != 0)
            {
                throw new NotSupportedException();
            }

            if (isAnyType)
            {
                return value;
            }

            if (value.IsArray)
            {
                var type = typeof (T);
                // T itself must be the list type, with a public constructor taking the factory,
                // the accessor, the V8 value and the dimension count, as CefV8List<T> has.
                return Activator.CreateInstance(type, cefV8ValueFactory, cefV8ContextAccessor, value, arrayDimension);
            }

            if (value.IsObject)
            {
                var type = ResolveType<T>();
                return Activator.CreateInstance(type, cefV8ValueFactory, cefV8ContextAccessor, value);
            }

            if (value.IsInt)
            {
                if (typeof(T) == typeof(double))
                {
                    // Widens so a script integer can fill a double slot: V8 int 3 becomes 3.0,
                    // which the cast in ToNative accepts. For any other T, the boxed int must
                    // match T exactly.
                    return (double)value.GetIntValue();
                }

                return value.GetIntValue();
            }

            if (value.IsDouble)
            {
                return value.GetDoubleValue();
            }

            if (value.IsString)
            {
                return value.GetStringValue();
            }

            if (value.IsBool)
            {
                return value.GetBoolValue();
            }

            if (value.IsUndefined)
            {
                // An undefined value gives T's default, for example 0 for int or null for a
                // reference type.
                return default(T);
            }

            throw new NotSupportedException();
        }

        private static Type ResolveType<T>()
        {
            var type = typeof (T);
            Type realType = null;
            
            if (type.IsInterface)
            {
                // A missing key raises KeyNotFoundException, so every interface used as a
                // conversion target needs an entry keyed by ToTypeKey.
                realType = TypeMappings[type.ToTypeKey()];

                if (realType.IsInterface)
                {
                    throw new ArgumentException("The resolved type is still an interface");
                }

                if (!type.IsAssignableFrom(realType))
                {
                    throw new ArgumentException("The type doesn't implement the interface");
                }
            }
            else
            {
                realType = type;    
            }


            return realType;
        }

        public static void EnsureSuccessfulMethodCall(this CefV8HandlerExecutionResult result)
        {
            if (!result.IsSuccessful)
            {
                throw new CefV8HandlerExecutionException(result.ExceptionMessage);
            }
        }

        public static bool HandleJsFunctionCall(this ICefV8Value obj, string methodName, ICefV8Value[] arguments, Dictionary<string, Func<ICefV8Value, ICefV8Value[], CefV8HandlerExecutionResult>> methodLookup, out ICefV8Value returnValue, out string exceptionMessage)
        {
            try
            {
                // A name missing from methodLookup throws KeyNotFoundException, which the catch
                // below turns into a false result like any other failure.
                var executionResult = methodLookup[methodName](obj, arguments);
                // A failed result is rethrown here so it leaves through the same catch and gets
                // the same type-prefixed message. Past this line the result is always successful.
                executionResult.EnsureSuccessfulMethodCall();

                return ReturnFrom(executionResult, out returnValue, out exceptionMessage);
            }
            catch (Exception ex)
            {
                return ReturnFrom(ex, out returnValue, out exceptionMessage);
            }
        }

        private static bool ReturnFrom(CefV8HandlerExecutionResult executionResult, out ICefV8Value returnValue, out string exceptionMessage)
        {
            exceptionMessage = executionResult.ExceptionMessage;
            returnValue = executionResult.ReturnValue;
            return executionResult.IsSuccessful;
        }

        private static bool ReturnFrom(Exception exception, out ICefV8Value returnValue, out string exceptionMessage)
        {
            // The exception type is named in brackets before its text, for example "[Type:
            // System.Collections.Generic.KeyNotFoundException] ..." for an unknown method.
            exceptionMessage = string.Format("[Type: {0}] {1}", exception.GetType(), exception.Message);
            returnValue = null;
            return false;
        }
    }
}
