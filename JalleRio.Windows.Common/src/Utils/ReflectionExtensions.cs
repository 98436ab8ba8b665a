/*
 * Reflection helpers. DisposeAll disposes the non-null items of a sequence. EnumHelpers reads
 * attributes off enum members to get their names, EnumMember text, JSON text or default bool, and
 * the text lookups fall back to the member name. GetAllValues and GetAllValuesExcept list the
 * values of an enum type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Utils
{
    public static class DisposableExtensions
    {
        public static void DisposeAll<T>(this IEnumerable<T> disposables) where T: class, IDisposable
        {
            // The sequence is copied first, so disposing an item that alters the underlying
            // collection does not break enumeration.
            foreach (var item in disposables.ToArray().Where(item => item != null))
            {
                item.Dispose();
            }
        }
    }

    public static class EnumHelpers
    {
        [DebuggerStepThrough]
        public static TAttribute GetAttribute<TAttribute>(this Enum enumValue) where TAttribute : class
        {
            // Finds the field named by the value's ToString and reads the attributes declared on
            // it. An absent attribute gives null through the as cast.
            return enumValue.GetType().GetTypeInfo().GetDeclaredField(enumValue.ToString())
                .GetCustomAttributes(typeof(TAttribute), false)
                .SingleOrDefault() as TAttribute;
        }

        [DebuggerStepThrough]
        public static string GetName(this Enum enumValue)
        {
            return Enum.GetName(enumValue.GetType(), enumValue);
        }

        [DebuggerStepThrough]
        public static List<T> GetAllValues<T>()
        {
            // T must be an enum type, or Enum.GetValues throws. Values come ordered by their
            // underlying binary value.
            return Enum.GetValues(typeof(T))
                .Cast<object>()
                .Select(enumValue => (T) enumValue)
                .ToList();
        }

        [DebuggerStepThrough]
        public static List<T> GetAllValuesExcept<T>(params T[] exceptions)
        {
            return Enum.GetValues(typeof(T))
                .Cast<object>()
                .Where(enumValue => !exceptions.Contains((T) enumValue))
                .Select(enumValue => (T) enumValue)
                .ToList();
        }

        [DebuggerStepThrough]
        public static string Description(this Enum key)
        {
            // A member marked [EnumMember(Value = "x_y")] gives "x_y"; a member without it gives
            // its own name.
            var enumMemberAttribute = key.GetAttribute<EnumMemberAttribute>();
            if (enumMemberAttribute != null)
            {
                return enumMemberAttribute.Value;
            }
            return key.GetName();
        }

        [DebuggerStepThrough]
        public static string JsonValue(this Enum key)
        {
            var jsonValueAttribute = key.GetAttribute<JsonValueAttribute>();
            if (jsonValueAttribute != null)
            {
                return jsonValueAttribute.JsonValue;
            }
            return key.GetName();
        }

        [DebuggerStepThrough]
        public static bool DefaultValue(this Enum key)
        {
            // The member must carry a DefaultBoolValueAttribute, since the value is read straight
            // off the looked-up attribute.
            return key.GetAttribute<DefaultBoolValueAttribute>().DefaultValue;
        }
    }
}
