/*
 * JSON model of one document listed in a folder: its id and schema version.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteLorvinoInFolder
    {
        [JsonProperty("id")]
        public Oid Id { get; set; }

        [JsonProperty("schema_version")]
        public string Schema { get; set; }
    }
}
