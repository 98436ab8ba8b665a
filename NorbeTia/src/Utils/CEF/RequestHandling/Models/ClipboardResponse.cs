/*
 * Clipboard item description, serialized to JSON with the keys "path" and "size".
 */
using Newtonsoft.Json;

namespace NorbeTia.Utils.Cef.RequestHandling.Models
{
    public class ClipboardResponse
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("size")]
        public long Size { get; set; }
    }
}
