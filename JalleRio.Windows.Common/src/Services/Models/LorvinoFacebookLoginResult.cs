/*
 * Result of a Facebook login against the service, with success and error fields read from JSON.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class LorvinoFacebookLoginResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("error_code")]
        public string ErrorCode { get; set; }

        [JsonProperty("error_string")]
        public string ErrorString { get; set; }

        /// <summary>
        /// Not mapped from JSON, so it stays null until set in code.
        /// </summary>
        public SessionData ValidLoggedInSessionData { get; set; }
    }
}
