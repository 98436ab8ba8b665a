using System.Net.Http;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Services.Models.Tokens;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// Access token for one service call: the method and URL to call and the authorization header
    /// value to send with it.
    /// </summary>
    public class EditorServiceToken {
        [JsonProperty("method")]
        [JsonConverter(typeof(HttpMethodJsonConverter))]
        public HttpMethod Method { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("header")]
        public string Header { get; set; }
    }
}
