/*
 * Maps a list response: JSON "meta" to Meta and "objects" to the remote item list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models
{
	public class ListResult
	{
		[JsonProperty("meta")]
		public Meta Meta { get; set; }
		[JsonProperty("objects")]
		public IList<RemoteLorvino> RemoteLorvinoList { get; set; }
	}
}
