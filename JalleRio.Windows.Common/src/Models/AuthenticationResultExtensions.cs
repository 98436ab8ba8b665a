/*
 * True only for UserLoggedIn, or for UserLoggedIn and UserLoggedOut; both read only
 * AuthenticationEvent, and a null receiver throws.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class AuthenticationResultExtensions
    {
        public static bool IsLoggedInWithValidLicense(this AuthenticationResult auth)
        {
            return auth.AuthenticationEvent == AuthenticationEvent.UserLoggedIn;
        }

        public static bool IsLoggedInWithValidLicenseOrLoggedOut(this AuthenticationResult auth)
        {
            return auth.IsLoggedInWithValidLicense() || auth.AuthenticationEvent == AuthenticationEvent.UserLoggedOut;
        }
    }
}
