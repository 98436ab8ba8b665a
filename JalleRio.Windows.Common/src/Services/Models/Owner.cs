/*
 * JSON model of a user who owns content: names, id, active flag, display name, profile links and
 * username.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class Owner
    {
        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("id")]
        public UserId Id { get; set; }

        [JsonProperty("is_active")]
        public bool IsActive { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("profile_url")]
        public string ProfileUrl { get; set; }

        [JsonProperty("public_display_name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Maps resource_uri, which is a separate field from profile_url above.
        /// </summary>
        [JsonProperty("resource_uri")]
        public string ProfileUri { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
