/*
 * Attribute recording a log status and an optional error code for an enum type or field. The
 * error-code constructor chains to the status constructor with Failed. ErrorCode is therefore
 * non-null only alongside Failed, and the status-only constructor leaves it null.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    using System;

    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = false)]
    public class LogStatusInformationWithErrorCodeAttribute : Attribute
    {
        public LogStatusInformationWithErrorCodeAttribute(StatusLogFieldValues status)
        {
            this.Status = status;
        }

        public LogStatusInformationWithErrorCodeAttribute(ErrorLogFieldValues errorCode)
            : this(StatusLogFieldValues.Failed)
        {
            this.ErrorCode = errorCode;
        }

        public StatusLogFieldValues Status { get; }

        public ErrorLogFieldValues? ErrorCode { get; }
    }
}
