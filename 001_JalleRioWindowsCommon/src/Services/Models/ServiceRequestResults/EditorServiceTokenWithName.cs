using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// A service token that the editor finds by name in a list of tokens.
    /// </summary>
    public class EditorServiceTokenWithName : EditorServiceToken {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
