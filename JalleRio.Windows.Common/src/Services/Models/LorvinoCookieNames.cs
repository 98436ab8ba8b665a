/*
 * Holds the two cookie names used for the service's authentication session.
 */
namespace JalleRio.Windows.Common.Services.Models
{
    public class LorvinoCookieNames
    {
        public const string AuthSessionId = "auth-sessionid";
        public const string LorvinoAuth = "lorvino-auth";
    }
}
