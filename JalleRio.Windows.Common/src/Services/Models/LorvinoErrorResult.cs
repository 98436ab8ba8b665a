/*
 * Reads the code field from a JSON error body as a string.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class LorvinoErrorResult
    {
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
