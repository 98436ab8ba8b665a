using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// A collaborator of a presentation as the share service names them. Name is built from the
    /// first and last name.
    /// </summary>
    public class SimplePitchLorvinoCollaborator {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonIgnore]
        public string Name => $"{FirstName} {LastName}".Trim();

        [JsonIgnore]
        public bool HasValidName => !string.IsNullOrWhiteSpace(Name);
    }
}
