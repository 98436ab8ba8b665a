/*
 * Attribute carrying a single ObjectLogFieldValues value, allowed once per class, enum, method or
 * field and fixed at construction.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field, AllowMultiple = false)]
    public class LogObjectAttribute : Attribute
    {
        public LogObjectAttribute(ObjectLogFieldValues objectLogFieldValue)
        {
            this.Value = objectLogFieldValue;
        }

        public ObjectLogFieldValues Value { get; private set; }
    }
}
