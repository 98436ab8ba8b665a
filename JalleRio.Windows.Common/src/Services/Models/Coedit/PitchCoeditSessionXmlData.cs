/*
 * Maps a coedit session JSON payload onto four properties: the Lorvino XML text, its content hash,
 * a sync-info string and a sync-succeeded flag.
 */
using System;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models.Coedit {
    public class PitchCoeditSessionXmlData {
        [JsonProperty("lorvinoXml")]
        public String LorvinoXml { get; set; }

        [JsonProperty("contentHash")]
        public String Hash { get; set; }

        [JsonProperty("syncInfo")]
        public String SyncInfo { get; set; }

        [JsonProperty("syncSuccessful")]
        public Boolean IsSuccessful { get; set; }
    }
}
