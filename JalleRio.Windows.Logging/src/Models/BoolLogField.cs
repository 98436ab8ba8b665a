/*
 * Log field holding a bool, boxed into Value. The constructor throws ArgumentNullException for a
 * null or empty key, and overriding is off unless requested.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Logging.Models
{
    public struct BoolLogField : ILogField
    {
        public BoolLogField(string key, bool value, bool allowsOverriding = false)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));

            this.Key = key;
            this.Value = value;
            this.IsOverridingAllowed = allowsOverriding;
        }

        public string Key { get; }

        public object Value { get; }

        public bool IsOverridingAllowed { get; }
    }
}
