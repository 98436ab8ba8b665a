/*
 * Login state, with Unknown as a third value beside LoggedIn and LoggedOut.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public enum SessionLoggedInStatus
    {
        LoggedIn,
        LoggedOut,
        Unknown
    }
}
