/*
 * JSON page of items in a folder: a meta block with the total count and the listed objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class ListResultForFolders
    {
        [JsonProperty("meta")]
        public Meta Meta { get; set; }

        [JsonProperty("objects")]
        public IList<RemoteLorvinoInFolder> RemoteLorvinoList { get; set; }
    }
}
