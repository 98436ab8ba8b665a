using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    public class LorvinoContact {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
