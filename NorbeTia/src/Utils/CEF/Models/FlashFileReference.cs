/*
 * Path and size of one chosen file, serialized as "path" and "size" inside a browse result's
 * "files" list.
 */
using Newtonsoft.Json;

namespace NorbeTia.Utils.Cef.Models
{
    public class FlashFileReference
    {
        public FlashFileReference(string filePath, long fileSize)
        {
            FilePath = filePath;
            FileSize = fileSize;
        }

        [JsonProperty("path")]
        public string FilePath { get; private set; }
        [JsonProperty("size")]
        public long FileSize { get; private set; }
    }
}
