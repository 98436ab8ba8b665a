/*
 * Names three stored authentication states: not found, logged in, expired.
 */
namespace JalleRio.Windows.Common.Core.Models
{
    public enum StoredAuthenticationStatus
    {
        NotFound,
        LoggedIn,
        Expired,
    }
}
