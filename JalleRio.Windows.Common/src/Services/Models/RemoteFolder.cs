/*
 * JSON model of a folder on the server, with creation and deletion values, creator, sharing flag,
 * group id, name and UUID.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteFolder
    {
        [JsonProperty("created")]
        public int Created { get; set; }

        /// <summary>
        /// The creator arrives as a JSON integer, so a custom converter turns it into a UserId.
        /// </summary>
        [JsonProperty("creator")]
        [JsonConverter(typeof(UserIdAsIntegerJsonConverter))]
        public UserId Creator { get; set; }

        [JsonProperty("deleted")]
        public int Deleted { get; set; }

        [JsonProperty("is_shared")]
        public bool IsShared { get; set; }

        [JsonProperty("mlgroupid")]
        public int MlGroupId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Kept as the string the JSON gives, not parsed to a bool.
        /// </summary>
        [JsonProperty("suppress_email_preziadded_member_notification")]
        public string SuppressEmailLorvinoAddedMemberNotification { get; set; }

        [JsonProperty("uuid")]
        public string Uuid { get; set; }
    }
}
