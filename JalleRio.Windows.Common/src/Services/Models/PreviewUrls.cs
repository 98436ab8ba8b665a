using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    /// <summary>
    /// This class stores URL for the different preview sizes
    /// </summary>
    public class PreviewUrls
    {
        [JsonProperty("overview")]
        public string Overview { get; set; }

        [JsonProperty("smaller_overview")]
        public string SmallerOverview { get; set; }

        [JsonProperty("first_frame")]
        public string FirstFrame { get; set; }

        [JsonProperty("larger_overview")]
        public string LargerOverview { get; set; }
    }
}
