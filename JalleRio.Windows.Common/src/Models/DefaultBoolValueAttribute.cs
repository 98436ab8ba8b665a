/*
 * Attribute that stores a single boolean default passed to its constructor and exposed through
 * DefaultValue.
 */
using System;

namespace JalleRio.Windows.Common.Models
{
    public class DefaultBoolValueAttribute : Attribute
    {
        public bool DefaultValue { get; private set; }

        public DefaultBoolValueAttribute(bool defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }
}
