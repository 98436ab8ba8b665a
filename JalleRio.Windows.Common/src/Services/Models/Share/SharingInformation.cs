using System.Collections.Generic;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// Privacy, collaborators and the current user's sharing rights on a presentation.
    /// </summary>
    public class SharingInformation {
        [JsonProperty("viewers")]
        public List<LorvinoCollaborator> Viewers { get; set; }

        [JsonProperty("editors")]
        public List<LorvinoCollaborator> Editors { get; set; }

        [JsonProperty("can_invite_for_edit")]
        public bool CanInviteForEdit { get; set; }

        [JsonProperty("can_invite_for_view")]
        public bool CanInviteForView { get; set; }

        [JsonProperty("can_remove_collaborator")]
        public bool CanRemoveCollaborator { get; set; }

        [JsonProperty("is_owner")]
        public bool IsOwner { get; set; }

        /// <summary>
        /// Kept as the raw string the server sends; no set of allowed values is checked here.
        /// </summary>
        [JsonProperty("privacy")]
        public string Privacy { get; set; }

        [JsonProperty("copyright")]
        public bool Copyright { get; set; }

        [JsonProperty("canonical_landing_url_short")]
        public string CanonicalLandingUrlShort { get; set; }

        public class LorvinoCollaborator {
            [JsonProperty("id")]
            public UserId Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("avatar")]
            public string Avatar { get; set; }

            [JsonProperty("is_editor")]
            public bool IsEditor { get; set; }

            [JsonProperty("is_owner")]
            public bool IsOwner { get; set; }
        }
    }
}
