/*
 * Holds a presentation record as the server sends it in JSON. The nested permission and preview
 * objects are flattened into read-only properties, so callers need no null checks on the nested
 * parts.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using System;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteLorvino : IRemoteLorvinoPrivacy
    {
        /// <summary>
        /// The identifier of the Lorvino as known by the server.
        /// </summary>
        [JsonProperty("hash")]
        public string PitchHash { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("copyright")]
        public bool Copyright { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("oid")]
        public Oid Id { get; set; }

        [JsonProperty("modified_at")]
        public DateTime ModifiedAt { get; set; }

        [JsonProperty("schema_version")]
        public string Schema { get; set; }

        [JsonProperty("preview_urls")]
        public RemoteLorvinoPreviewUrls PreviewUrls { get; set; }

        [JsonProperty("user_permissions")]
        public RemoteLorvinoUserPermissions UserPermissions { get; set; }

        /// <summary>
        /// Declared unsigned, so a negative version number in the JSON cannot be read into it.
        /// </summary>
        [JsonProperty("current_version")]
        public uint CurrentVersion { get; set; }

        [JsonProperty("showcase_prohibited")]
        public bool ShowcaseProhibited { get; set; }

        [JsonProperty("public")]
        public bool Public { get; set; }

        [JsonProperty("owner_id")]
        public UserId OwnerId { get; set; }

        /// <summary>
        /// When the server sent no user_permissions object, delete, edit and comment rights all
        /// read as false rather than throwing.
        /// </summary>
        public bool CanDelete => UserPermissions?.CanDelete ?? false;

        public bool CanEdit => UserPermissions?.CanEdit ?? false;

        public bool CanComment => UserPermissions?.CanComment ?? false;

        /// <summary>
        /// Only the larger_overview link is mapped; with no preview_urls object the thumbnail is
        /// null.
        /// </summary>
        public string ThumbnailUrl => PreviewUrls?.LargerOverview;
    }
}
