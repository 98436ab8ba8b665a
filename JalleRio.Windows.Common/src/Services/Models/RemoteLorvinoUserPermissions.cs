/*
 * Maps the delete, edit and comment flags of a JSON permissions object; any flag missing from the
 * JSON stays false.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteLorvinoUserPermissions
    {
        [JsonProperty("can_delete")]
        public bool CanDelete { get; set; }

        [JsonProperty("can_edit")]
        public bool CanEdit { get; set; }

        [JsonProperty("can_comment")]
        public bool CanComment { get; set; }
    }
}
