namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// Sign-in method labels; unlike the other enums these strings mix letter case, with
    /// "lorvinoAuth" lower-case and the others capitalised.
    /// </summary>
    public enum AuthTypeLogFieldValues
    {
        [LogFieldValue("lorvinoAuth")]
        LorvinoAuthentication,
        [LogFieldValue("FacebookAuth")]
        FacebookAuthentication,
        [LogFieldValue("GoogleAuth")]
        GoogleAuthentication,
        [LogFieldValue("none")]
        None,
    }
}
