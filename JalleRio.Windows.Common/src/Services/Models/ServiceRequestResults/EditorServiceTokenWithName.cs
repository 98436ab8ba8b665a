using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Token that the editor looks up by its name in a list of tokens.
    /// </summary>
    public class EditorServiceTokenWithName : EditorServiceToken {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
