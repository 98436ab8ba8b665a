/*
 * JSON reply to a file browse request. The parameterless constructor means cancelled, with
 * FileReferences left null; the other means the chosen files with action "open".
 */
using Newtonsoft.Json;

namespace NorbeTia.Utils.Cef.Models
{
    public class FlashFileBrowseResult
    {
        public FlashFileBrowseResult()
        {
            Action = "cancel";
        }

        public FlashFileBrowseResult(FlashFileReference[] fileReferences)
        {
            Action = "open";
            FileReferences = fileReferences;
        }

        /// <summary>
        /// Serialized as 200 for both cancel and open.
        /// </summary>
        [JsonProperty("status_code")]
        public int StatusCode { get { return 200; } }

        [JsonProperty("action")]
        public string Action { get; private set; }

        [JsonProperty("files")]
        public FlashFileReference[] FileReferences { get; private set; }
    }
}
