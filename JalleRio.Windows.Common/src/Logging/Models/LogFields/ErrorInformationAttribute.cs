/*
 * Attribute that tags an enum type or field with one ErrorLogFieldValues code, fixed at
 * construction and read back through ErrorLogFieldValue.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    using System;

    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
    public class ErrorInformationAttribute : Attribute
    {
        public ErrorInformationAttribute(ErrorLogFieldValues errorLogFieldValue)
        {
            this.ErrorLogFieldValue = errorLogFieldValue;
        }

        public ErrorLogFieldValues ErrorLogFieldValue { get; }
    }
}
