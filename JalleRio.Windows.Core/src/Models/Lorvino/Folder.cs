/*
 * Maps a JSON folder record onto IFolder: its name, fid, oids, shared flag, group id and ownership
 * flag. The two Dup methods each return a new folder that differs in one field, and leave this
 * folder unchanged.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Lorvino
{
    public class Folder : IFolder
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("fid")]
        public Fid Fid { get; set; }

        [JsonProperty("oids")]
        public Oid[] Oids { get; set; }

        [JsonProperty("shared")]
        public bool IsShared { get; set; }

        [JsonProperty("groupid")]
        public int GroupId { get; set; }

        [JsonProperty("is_owned_by_me")]
        public bool IsOwnedByMe { get; set; }

        /// <summary>
        /// Starts Oids as an empty array, so a new folder has non-null Oids until something assigns
        /// it.
        /// </summary>
        public Folder()
        {
            this.Oids = new Oid[] { };
        }

        /// <summary>
        /// The Oids array goes to the copy by reference and is not cloned, so writing to its
        /// elements shows in both folders.
        /// </summary>
        public IFolder DupName(string name)
        {
            return new Folder
            {
                Name = name,
                Fid = this.Fid,
                Oids = this.Oids,
                IsShared = this.IsShared,
                GroupId = this.GroupId,
                IsOwnedByMe = this.IsOwnedByMe
            };
        }

        public IFolder DupOids(Oid[] oids)
        {
            return new Folder
            {
                Name = this.Name,
                Fid = this.Fid,
                Oids = oids,
                IsShared = this.IsShared,
                GroupId = this.GroupId,
                IsOwnedByMe = this.IsOwnedByMe
            };
        }
    }
}
