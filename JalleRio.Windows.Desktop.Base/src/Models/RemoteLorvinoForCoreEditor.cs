/*
 * Data shape mapped by Newtonsoft.Json, where each JsonProperty attribute binds a snake_case JSON
 * key to a property; the version is unsigned and the id and owner use shared model types.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Desktop.Models
{
	public class RemoteLorvinoForCoreEditor
	{
		[JsonProperty("current_version")]
		public uint CurrentVersion { get; set; }

		[JsonProperty("edit")]
		public string Edit { get; set; }

		[JsonProperty("id")]
		public Oid Id { get; set; }

		[JsonProperty("owner")]
		public Owner Owner { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }
	}
}
