using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    /// <summary>
    /// One admin of the user's organization.
    /// </summary>
    public class AdminData
    {
        [JsonProperty("user_id")]
        public UserId UserId { get; set; }

        [JsonProperty("email")]
        public string EmailAddress { get; set; }
    }
}
