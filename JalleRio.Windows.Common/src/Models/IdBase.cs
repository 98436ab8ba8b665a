using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Base for string-backed identifiers; equality needs both the same concrete type and the same
    /// Value.
    /// </summary>
    public abstract class IdBase : IEquatable<IdBase>, IEqualityComparer<IdBase>
    {
        public string Value { get; protected set; }

        /// <summary>
        /// Equality operator that handles <c ref="null" /> objects too.
        /// </summary>
        /// <param name="a">First value</param>
        /// <param name="b">Second value</param>
        /// <returns>True, if values are equal, otherwise false</returns>
        public static bool operator ==(IdBase a, IdBase b)
        {
            // Two nulls are equal; exactly one null is unequal.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // comparing for null references
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // different typed references
            if (a.GetType() != b.GetType())
            {
                // An Oid and a Lid holding the same string are still different identifiers.
                return false;
            }

            return a.Value == b.Value;
        }

        /// <summary>
        /// Inequality operator that handles <c ref="null" /> objects too.
        /// </summary>
        /// <param name="a">First value</param>
        /// <param name="b">Second value</param>
        /// <returns>True, if values are not equal, otherwise false</returns>
        public static bool operator !=(IdBase a, IdBase b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as IdBase;
        }

        public override int GetHashCode()
        {
            // Null Value hashes to 0, matching the null-tolerant equality.
            return Value != null ? Value.GetHashCode() : 0;
        }

        public bool Equals(IdBase other)
        {
            return this == other;
        }

        /// <summary>
        /// IEqualityComparer members let any instance serve as a comparer for dictionaries and
        /// sets.
        /// </summary>
        public bool Equals(IdBase x, IdBase y)
        {
            return x == y;
        }

        public int GetHashCode(IdBase obj)
        {
            // obj must not be null here.
            return obj.GetHashCode();
        }

        [DebuggerStepThrough]
        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// Writes an identifier as a bare JSON string and reads it back via the subclass factory.
    /// </summary>
    public abstract class IdBaseJsonConverter<T> : JsonConverter where T : IdBase
    {
        protected abstract T CreateId(string value);

        public override bool CanConvert(Type objectType)
        {
            // Matches the exact type only, not derived types.
            return typeof(T).GetTypeInfo() == objectType.GetTypeInfo();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null string, producing an id with a null Value rather than a
            // null id.
            var value = JToken.Load(reader).Value<string>();
            return CreateId(value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var id = value as IdBase;
            writer.WriteValue(id.Value);
        }
    }
}
