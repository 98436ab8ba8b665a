/*
 * JSON page of folders: a meta block with the total count and the listed folders.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
    public class RemoteFolderListResult
    {
        [JsonProperty("meta")]
        public Meta Meta { get; set; }

        [JsonProperty("objects")]
        public IList<RemoteFolder> RemoteFolderList { get; set; }
    }
}
