/*
 * JSON model of a license as the service returns it, mapping snake_case fields to typed properties
 * such as the feature set, the enabled, upload, trial and expiry flags, and the owning
 * organization.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class LicenseInformation
    {
        [JsonProperty("feature_set")]
        public Features Features { get; set; }

        [JsonProperty("enabled")]
        public bool IsEnabled { get; set; }

        [JsonProperty("is_upload_blocked")]
        public bool IsUploadBlocked { get; set; }

        /// <summary>
        /// The expiry is kept as the raw JSON string; no date parsing happens here.
        /// </summary>
        [JsonProperty("desktop_valid_until")]
        public string ValidUntil { get; set; }

        [JsonProperty("license_is_in_trial")]
        public bool IsInTrial { get; set; }

        [JsonProperty("license_is_expired")]
        public bool IsExpired { get; set; }

        [JsonProperty("license_name")]
        public string LicenseName { get; set; }

        [JsonProperty("license_type_oid")]
        public ObfuscatedLicenseTypeId ObfuscatedLicenseTypeId { get; set; }

        [JsonProperty("is_single_user")]
        public bool IsSingleUser { get; set; }

        [JsonProperty("organization")]
        public Organization Organization { get; set; }
    }
}
