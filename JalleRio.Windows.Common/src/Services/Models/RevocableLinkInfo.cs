/*
 * JSON model of a revocable share link to a document: its document and owner ids, name, revoked
 * state, analytics and viewer-identification flags, creation time and link id.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RevocableLinkInfo
    {
        /// <summary>
        /// Required.AllowNull makes Json.NET throw when the property is missing from the JSON,
        /// while an explicit null value is accepted.
        /// </summary>
        [JsonProperty(PropertyName = "lorvino_oid", Required = Required.AllowNull)]
        public Oid Oid { get; set; }

        [JsonProperty(PropertyName = "revoked", Required = Required.AllowNull)]
        public bool Revoked { get; set; }

        [JsonProperty(PropertyName = "name", Required = Required.AllowNull)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "visible_on_analytics", Required = Required.AllowNull)]
        public bool VisibleOnAnalytics { get; set; }

        [JsonProperty(PropertyName = "viewer_identification", Required = Required.AllowNull)]
        public bool ViewerIdentificationRequired { get; set; }

        [JsonProperty(PropertyName = "owner_oid", Required = Required.AllowNull)]
        public ObfuscatedUserId OwnerOid { get; set; }

        [JsonProperty(PropertyName = "created_at", Required = Required.AllowNull)]
        public string CreatedAt { get; set; }

        [JsonProperty(PropertyName = "link_id", Required = Required.AllowNull)]
        public string LinkId { get; set; }
    }
}
