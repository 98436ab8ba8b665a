/*
 * Holds one font face read from JSON, mapping the file, style and weight keys to strings.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Core.Models.Font
{
    public class FontFace
    {
        [JsonProperty("file")]
        public string FileName { get; set; }

        [JsonProperty("style")]
        public string Style { get; set; }

        [JsonProperty("weight")]
        public string Weight { get; set; }
    }
}
