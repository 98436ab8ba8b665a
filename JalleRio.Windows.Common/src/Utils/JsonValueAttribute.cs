/*
 * Attaches a JSON text to a member. EnumHelpers.JsonValue reads it and falls back to the enum name
 * when it is absent.
 */
using System;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Utils
{
    public class JsonValueAttribute : Attribute
    {
        public string JsonValue { get; }

        public JsonValueAttribute(string jsonValue)
        {
            JsonValue = jsonValue;
        }
    }
}
