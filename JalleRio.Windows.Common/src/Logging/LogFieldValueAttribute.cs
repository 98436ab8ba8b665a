namespace JalleRio.Windows.Common.Logging
{
    using System;

    /// <summary>
    ///     Defines the log value of an enum member that is used as a log field value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
    public class LogFieldValueAttribute : Attribute
    {
        /// <summary>
        /// The value is the exact string written to the log for the annotated enum member.
        /// </summary>
        public LogFieldValueAttribute(string value)
        {
            this.Value = value;
        }

        public string Value { get; private set; }
    }
}
