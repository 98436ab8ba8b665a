/*
 * Attribute that attaches an action and object log value pair to an enum type or field; the
 * constructor requires both, and they are read-only outside the class afterwards.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    using System;

    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
    public class LogInformationAttribute : Attribute
    {
        public LogInformationAttribute(ActionLogFieldValues actionLogFieldValue, ObjectLogFieldValues objectLogFieldValue)
        {
            this.ActionLogFieldValue = actionLogFieldValue;
            this.ObjectLogFieldValue = objectLogFieldValue;
        }

        public ActionLogFieldValues ActionLogFieldValue { get; private set; }

        public ObjectLogFieldValues ObjectLogFieldValue { get; private set; }
    }
}
