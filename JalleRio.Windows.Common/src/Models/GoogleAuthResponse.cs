/*
 * Google sign-in reply: success and error_code come from JSON, while SessionData and ErrorReason
 * are JsonIgnore members that code fills in.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Models
{
    public class GoogleAuthResponse
    {
        [JsonProperty("success")]
        public bool IsSucceeded { get; set; }

        [JsonProperty("error_code")]
        public int? ErrorCode { get; set; }

        [JsonIgnore]
        public SessionData SessionData { get; set; }

        [JsonIgnore]
        public GoogleAuthErrorReasons ErrorReason { get; set; }

        /// <summary>
        /// One shared static instance with IsSucceeded false and ErrorReason Other.
        /// </summary>
        public static GoogleAuthResponse UnknownError = new GoogleAuthResponse() { ErrorReason = GoogleAuthErrorReasons.Other };
    }
}
