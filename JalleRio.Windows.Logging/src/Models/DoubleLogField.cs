/*
 * Log field holding a double, boxed into Value. The constructor throws ArgumentNullException for a
 * null or empty key, and overriding is off unless requested.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;

namespace JalleRio.Windows.Logging.Models
{
    public struct DoubleLogField : ILogField
    {
        public DoubleLogField(string key, double value, bool allowsOverriding = false)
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
