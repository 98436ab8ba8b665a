using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    public class LorvinoContact {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The filter text that the contact list marks in the name and e-mail.
        /// </summary>
        [JsonIgnore]
        public string HighlightText { get; set; }
    }
}
