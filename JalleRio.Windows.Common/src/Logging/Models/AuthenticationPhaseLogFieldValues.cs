/*
 * Enum of authentication phases. Each member carries, through LogFieldValue, the string used for
 * it in log fields.
 */
namespace JalleRio.Windows.Common.Logging.Models
{
    public enum AuthenticationPhaseLogFieldValues
    {
        [LogFieldValue("login")]
        Login,
        [LogFieldValue("auth_token_refresh")]
        AuthTokenRefresh
    }
}
