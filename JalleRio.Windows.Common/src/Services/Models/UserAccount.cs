using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    /// <summary>
    /// The signed-in user with the licence of each product. EffectiveLicenseInformation is not
    /// sent by the server: the client sets it to the licence that decides what the user may do.
    /// </summary>
    public class UserAccount
    {
        [JsonProperty("user_id")]
        public UserId UserId { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("is_auto_renewal")]
        public bool IsAutoRenewal { get; set; }

        [JsonProperty("pitch")]
        public LicenseInformation Pitch { get; set; }

        [JsonProperty("core")]
        public LicenseInformation Core { get; set; }

        [JsonIgnore]
        public LicenseInformation EffectiveLicenseInformation { get; set; }
    }
}
