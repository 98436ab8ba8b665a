/*
 * Maps a JSON reply's success flag and client_id string onto two settable properties.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class ClientIdResponse
    {
        [JsonProperty("success")]
        public bool IsSuccessful
        {
            get; set;
        }

        [JsonProperty("client_id")]
        public string ClientId
        {
            get; set;
        }
    }
}
