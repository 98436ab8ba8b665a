/*
 * Maps an organization's share settings from JSON: three permission flags plus organization id,
 * name and member count.
 */
using System;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    public class PitchOrganizationInformation {
        [JsonProperty("can_view")]
        public Boolean CanView { get; set; }

        [JsonProperty("can_comment")]
        public Boolean CanComment { get; set; }

        [JsonProperty("can_edit")]
        public Boolean CanEdit { get; set; }

        [JsonProperty("organization_id")]
        public Int32 OrganizationId { get; set; }

        [JsonProperty("organization_name")]
        public String OrganizationName { get; set; }

        [JsonProperty("organization_member_count")]
        public UInt32 OrganizationMemberCount { get; set; }

        /// <summary>
        /// Computed, not serialized: true when any of the three flags is set, so CanComment alone
        /// gives true and all three false gives false.
        /// </summary>
        [JsonIgnore]
        public Boolean IsOrganizationShareEnabled {
            get { return CanEdit || CanComment || CanView; }
        }
    }
}
