/*
 * A presentation collaborator with the rights flags the share service sends, read from JSON by
 * Newtonsoft on top of the base class's email and name fields.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// A collaborator with the rights they hold on the presentation.
    /// </summary>
    public class PitchLorvinoCollaborator : SimplePitchLorvinoCollaborator {
        /// <summary>
        /// Each flag is read on its own and nothing here keeps them consistent, so an owner's edit
        /// right is whatever the reply says.
        /// </summary>
        [JsonProperty("can_view")]
        public bool CanView { get; set; }

        [JsonProperty("can_comment")]
        public bool CanComment { get; set; }

        [JsonProperty("can_edit")]
        public bool CanEdit { get; set; }

        [JsonProperty("is_owner")]
        public bool IsOwner { get; set; }

        [JsonProperty("is_current_user")]
        public bool IsCurrentUser { get; set; }
    }
}
