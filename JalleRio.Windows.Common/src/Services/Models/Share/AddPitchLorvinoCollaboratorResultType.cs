/*
 * Outcomes of adding a collaborator. The attribute pairs each member with a StatusLogFieldValues
 * entry: Successful for Success and Failed for the other three. A new member therefore needs its
 * own attribute to get a log status.
 */
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Common.Services.Models.Share
{
    public enum AddPitchLorvinoCollaboratorResultType
    {
        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Successful)]
        Success,

        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Failed)]
        NotLorvinoUser,

        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Failed)]
        RoleNotSupportedByLicense,

        [LogStatusInformationWithErrorCode(StatusLogFieldValues.Failed)]
        Failed
    }
}
