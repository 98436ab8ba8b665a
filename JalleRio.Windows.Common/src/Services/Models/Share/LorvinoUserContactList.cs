using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Share {
    /// <summary>
    /// The user's contacts, offered when inviting collaborators.
    /// </summary>
    public class LorvinoUserContactList {
        [JsonProperty("contacts")]
        public List<LorvinoContact> Contacts { get; set; }
    }
}
