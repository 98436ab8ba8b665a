/*
 * Immutable log field holding an int, exposed as a boxed object through Value. A null or empty key
 * throws ArgumentNullException, and overriding is off unless allowsOverriding is passed as true.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using System;

namespace JalleRio.Windows.Logging.Models
{
    public struct IntLogField : ILogField
    {
        public IntLogField(string key, int value, bool allowsOverriding = false)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            Key = key;
            Value = value;
            IsOverridingAllowed = allowsOverriding;
        }

        public string Key { get; }
        public object Value { get; }
        public bool IsOverridingAllowed { get; }
    }
}
