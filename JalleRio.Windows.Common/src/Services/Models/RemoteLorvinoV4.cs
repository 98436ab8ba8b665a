/*
 * JSON model of a document's metadata as the service returns it. It covers hash, title,
 * description, ownership, timestamps, preview links, visibility flags, current version and
 * privacy. It is also exposed through IRemoteLorvinoPrivacy.
 */
using System;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteLorvinoV4 : IRemoteLorvinoPrivacy
    {
        [JsonProperty("hash")]
        public string PitchHash { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("copyright_as_str")]
        public string CopyRightAsString { get; set; }

        [JsonProperty("oid")]
        public Oid Oid { get; set; }

        [JsonProperty("is_new")]
        public bool IsNew { get; set; }

        [JsonProperty("preview_urls")]
        public PreviewUrls PreviewUrls { get; set; }

        [JsonProperty("absolute_landing_url")]
        public string AbsoluteLandingUrl { get; set; }

        [JsonProperty("copyright")]
        public bool Copyright { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Timestamps deserialize straight into non-nullable DateTime, so a missing value leaves
        /// DateTime's default and a malformed one makes Json.NET throw.
        /// </summary>
        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("storage_name")]
        public string StorageName { get; set; }

        [JsonProperty("modified_at")]
        public DateTime ModifiedAt { get; set; }

        [JsonProperty("schema_version")]
        public string Schema { get; set; }

        [JsonProperty("owner_id")]
        public UserId OwnerId { get; set; }

        [JsonProperty("public")]
        public bool Public { get; set; }

        [JsonProperty("showcase_prohibited")]
        public bool ShowcaseProhibited { get; set; }

        [JsonProperty("current_version")]
        public uint CurrentVersion { get; set; }

        /// <summary>
        /// Privacy is kept as the raw string from JSON.
        /// </summary>
        [JsonProperty("privacy")]
        public string Privacy { get; set; }
    }
}
