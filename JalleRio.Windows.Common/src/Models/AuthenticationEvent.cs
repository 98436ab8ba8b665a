namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Outcomes around sign-in, account refresh and sign-out; UserLoggedIn is 0 and so the default.
    /// </summary>
    public enum AuthenticationEvent
    {
        UserLoggedIn,

        UserLoggedInWithInvalidLicense,

        AuthenticationFailed,

        GoogleAuthenticationFailedBecauseNoSuchLorvinoUser,

        GoogleAuthenticationFailedBecauseAccountAssociationIsInProgress,

        UserAccountRefreshFailed,

        UserLoggedOut
    }
}
