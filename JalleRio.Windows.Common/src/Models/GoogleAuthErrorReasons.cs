namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Reasons a Google sign-in failed; UserDoesNotExist is 0 and so the default.
    /// </summary>
    public enum GoogleAuthErrorReasons
    {
        UserDoesNotExist,

        AssociationInitiated,

        Other,
    }
}
