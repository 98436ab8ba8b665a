/*
 * The three outcomes of looking up stored authentication: none found, logged in, or expired.
 */
namespace JalleRio.Windows.Common.Models
{
    public enum StoredAuthenticationStatus
    {
        NotFound,
        LoggedIn,
        Expired
    }
}
