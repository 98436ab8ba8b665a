/*
 * Maps two per-user JSON flags recording whether the detailed view and its onboarding tooltips
 * have been seen.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    public class PrivateUserSettings {
        [JsonProperty("seen_detailed_view")]
        public bool SeenDetailedView { get; set; }

        [JsonProperty("seen_detailed_view_onboarding_tooltips")]
        public bool SeenDetailedViewOnboardingTooltips { get; set; }
    }
}
