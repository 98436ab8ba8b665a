/*
 * JSON model holding the current version number of a document online.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class OnlineLorvinoXmlVersionResult
    {
        [JsonProperty("version")]
        public uint Version { get; set; }
    }
}
