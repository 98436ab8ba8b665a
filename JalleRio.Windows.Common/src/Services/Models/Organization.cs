/*
 * JSON model of the license's organization, with its id, admins and admin-related flags.
 */
using System.Linq;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class Organization
    {
        [JsonProperty("organization_id")]
        public OrganizationId Id { get; set; }

        [JsonProperty("admins")]
        public AdminData[] Admins { get; set; }

        [JsonProperty("is_admin")]
        public bool IsAdmin { get; set; }

        [JsonProperty("viewer_identification_setting_disabled")]
        public bool IsViewerIdentificationDisabled { get; set; }

        /// <summary>
        /// Email of the first admin, or empty when Admins is null or empty or that email is null.
        /// </summary>
        public string GroupAdminEmail => Admins?.FirstOrDefault()?.EmailAddress ?? string.Empty;
    }
}
