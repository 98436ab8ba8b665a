/*
 * Immutable log field holding a string. A null or empty key throws ArgumentNullException, and a
 * null value is stored as an empty string, so new LogField("data", null).Value is "" and this
 * constructor never leaves Value null.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using System;

namespace JalleRio.Windows.Logging.Models
{
    public struct LogField : ILogField
    {
        public LogField(string key, string value, bool allowsOverriding = false)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            Key = key;
            Value = value != null ? value : string.Empty;
            IsOverridingAllowed = allowsOverriding;
        }

        public string Key { get; }
        public object Value { get; }
        public bool IsOverridingAllowed { get; }
    }
}
