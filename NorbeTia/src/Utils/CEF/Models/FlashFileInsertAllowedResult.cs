/*
 * Serializable answer to whether a file may be inserted, with an error message sent alongside it.
 */
using Newtonsoft.Json;

namespace NorbeTia.Utils.Cef.Models
{
    public class FlashFileInsertAllowedResult
    {
        public FlashFileInsertAllowedResult(bool allowed, string errorMessage)
        {
            IsAllowed = allowed;
            ErrorMessage = errorMessage;
        }

        [JsonProperty("allowed")]
        public bool IsAllowed { get; private set; }
        
        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; private set; }
    }
}
