/*
 * Maps share JSON into organization-level permissions plus the array of individual collaborators,
 * read from the organization and individual keys.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    public class PitchLorvinoCollaboratorInformation {
        [JsonProperty("organization")]
        public PitchOrganizationInformation OrganizationInformation { get; set; }

        [JsonProperty("individual")]
        public PitchLorvinoCollaborator[] Collaborators { get; set; }
    }
}
