using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// Reply to setting a collaborator's permissions, with the collaborator as now stored.
    /// </summary>
    public class SetSharePermissionResult {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("collaborator")]
        public LorvinoCollaborator Collaborator { get; set; }

        public class LorvinoCollaborator {
            [JsonProperty("id")]
            public UserId Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("avatar")]
            public string Avatar { get; set; }
        }
    }
}
