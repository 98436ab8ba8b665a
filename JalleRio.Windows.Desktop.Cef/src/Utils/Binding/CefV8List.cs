/*
 * Presents a V8 array as a .NET IList<T> that reads and writes the array directly, with no copy
 * held on the .NET side. dimensions gives the nesting depth: at 1, each element is converted with
 * ToNative and ToCefV8Value; above 1, each element is itself wrapped as a list one level
 * shallower. Count, Add and enumeration all read the array's current length, so changes made from
 * script show up on the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Interfaces.Binding;

namespace JalleRio.Windows.Desktop.Cef.Utils.Binding
{
    public class CefV8List<T> : IList<T>, IJsObject
    {
        private const int DefaultLength = 0;
        private readonly ICefV8ValueFactory cefV8ValueFactory;
        private readonly ICefV8ContextAccessor cefV8ContextAccessor;
        /// <summary>
        /// Nesting depth of the array: a CefV8List&lt;CefV8List&lt;int&gt;&gt; over int[][] data
        /// uses 2 here and 1 in each inner list.
        /// </summary>
        private readonly int dimensions;

        public ICefV8Value Handle { get; private set; }

        public CefV8List(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, int dimensions)
        {
            this.cefV8ValueFactory = cefV8ValueFactory;
            this.cefV8ContextAccessor = cefV8ContextAccessor;
            this.dimensions = dimensions;
            // A new array is created empty, so Count starts at 0 and Add appends from the start.
            this.Handle = cefV8ValueFactory.CreateArray(DefaultLength);
        }

        public CefV8List(ICefV8ValueFactory cefV8ValueFactory, ICefV8ContextAccessor cefV8ContextAccessor, ICefV8Value handle, int dimensions)
        {
            if (!handle.IsArray)
            {
                throw new NotSupportedException("The CefV8Value has to be array!");
            }
            this.cefV8ValueFactory = cefV8ValueFactory;
            this.cefV8ContextAccessor = cefV8ContextAccessor;
            this.dimensions = dimensions;
            this.Handle = handle;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var length = Handle.GetArrayLength();
            // The length is read once, so items appended during enumeration are not visited.
            for (int i = 0; i < length; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            var length = Handle.GetArrayLength();
            // Writing one past the last index appends: for a 3-item array the item lands at index
            // 3 and Count becomes 4.
            this[length] = item;
        }

        public void Clear()
        {
            // Replaces the handle instead of emptying the old array, so other holders of the old
            // handle still see the old items; the new array is empty.
            Handle = cefV8ValueFactory.CreateArray(DefaultLength);
        }

        public bool Contains(T item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(T item)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { return Handle.GetArrayLength(); }
        }

        public bool IsReadOnly { get; private set; }

        public int IndexOf(T item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public T this[int index]
        {
            get
            {
                var cefV8Value = Handle.GetValue(index);

                if (dimensions == 1)
                {
                    return cefV8Value.ToNative<T>(cefV8ValueFactory, cefV8ContextAccessor, dimensions, isAnyType: false);
                }
                else
                {
                    var listType = typeof (T);
                    // T must be a list type with the (factory, accessor, handle, dimensions)
                    // constructor. The inner list gets dimensions - 1, so 2 becomes 1.
                    var collection = Activator.CreateInstance(listType, this.cefV8ValueFactory, this.cefV8ContextAccessor, cefV8Value, this.dimensions - 1);
                    return (T)collection;
                }
            }

            set 
            {
                var v8Value = (dimensions == 1)
                    ? value.ToCefV8Value<T>(cefV8ValueFactory)
                    : (value as IJsObject).Handle;

                Handle.SetValue(index, v8Value);
            }
        }
    }
}
