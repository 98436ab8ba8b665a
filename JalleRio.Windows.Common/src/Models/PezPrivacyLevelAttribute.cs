/*
 * Attribute allowed only on fields, holding one string given at construction.
 */
using System;

namespace JalleRio.Windows.Common.Models
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PezPrivacyLevelAttribute : Attribute
    {
        public string Value { get; }

        public PezPrivacyLevelAttribute(string value)
        {
            Value = value;
        }
    }
}
