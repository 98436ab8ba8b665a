/*
 * Single sign-on provider label; Google is the only member.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum SsoProviderLogFieldValues
    {
        [LogFieldValue("google")]
        Google
    }
}
