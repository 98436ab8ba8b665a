/*
 * Reason why joining a remote presentation failed, with None meaning no error.
 */
namespace NorbeTia.Models
{
    public enum JoinPresentationErrorType
    {
        None,
        InvalidRemotePresentationLink,
        CannotConnect
    }
}
