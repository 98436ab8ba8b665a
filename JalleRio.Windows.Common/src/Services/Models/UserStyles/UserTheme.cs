/*
 * One saved style from the style service reply: its ids, name and modification time, plus two
 * nested objects that hold the asset and thumbnail locations.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.UserStyles {
    /// <summary>
    /// One saved style of the user, with where its asset and thumbnail are stored.
    /// </summary>
    public class UserTheme {
        /// <summary>
        /// Unlike the account models, this user id is a plain string rather than UserId.
        /// </summary>
        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("range_id")]
        public string RangeId { get; set; }

        [JsonProperty("theme_id")]
        public string ThemeId { get; set; }

        [JsonProperty("hash_id")]
        public string HashId { get; set; }

        /// <summary>
        /// Parsed as a plain int; nothing here turns it into a date.
        /// </summary>
        [JsonProperty("modified_at")]
        public int ModifiedAt { get; set; }

        [JsonProperty("content_access_urls")]
        public StyleContentAccessUrls ContentAccessUrls { get; set; }

        [JsonProperty("content_uris")]
        public StyleContentUris ContentUris { get; set; }
    }
}
