using JetBrains.Annotations;

namespace JalleRio.Windows.Common.Core.Models
{
    /// <summary>
    /// Any other authentication event, such as a signed-in user whose licence is not OK, makes this
    /// return false.
    /// </summary>
    public static class AuthenticationResultExtensions
    {
        /// <summary>
        /// Returns true, if either logged-in with a valid license or logged-out.
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        [Pure]
        public static bool IsLoggedInWithValidLicenseOrLoggedOut(this AuthenticationResult auth) { return (auth.AuthenticationEvent == AuthenticationEvent.UserLoggedIn_LicenseIsOk || auth.AuthenticationEvent == AuthenticationEvent.UserLoggedOut); }
    }
}
