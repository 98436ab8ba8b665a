/*
 * Outcome of a Facebook login. The public constructor marks success and stores the token. The two
 * factories build failed or cancelled events, and both leave AccessToken null.
 */
namespace JalleRio.Windows.Core.Models
{
    public class FacebookLoginEvent
    {
        private FacebookLoginEvent()
        {
        }

        public FacebookLoginEvent(string accessToken)
        {
            AccessToken = accessToken;
            Success = true;
        }

        public static FacebookLoginEvent CreateFailedEvent()
        {
            return new FacebookLoginEvent {Success = false};
        }

        /// <summary>
        /// Success is left false here, so Success alone cannot tell a cancellation from a failure;
        /// read Cancelled as well.
        /// </summary>
        public static FacebookLoginEvent CreateCancelledEvent()
        {
            return new FacebookLoginEvent {Cancelled = true};
        }

        public string AccessToken { get; }
        public bool Success { get; private set; }
        public bool Cancelled { get; private set; }
    }
}
