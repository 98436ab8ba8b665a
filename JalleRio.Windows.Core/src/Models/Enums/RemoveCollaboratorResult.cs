/*
 * Result of removing a collaborator; each member's attribute ties it to a status log field value:
 * successful, failed or cancelled.
 */
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Models.Enums
{
    public enum RemoveCollaboratorResult
    {
        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Successful)]
        Success,

        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Failed)]
        Failure,

        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Cancelled)]
        Cancelled
    }
}
