/*
 * Maps a JSON style record's thumbnail, swf, id and title keys. Logo is excluded from JSON and
 * must be filled in separately.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models
{
    public class Style
    {
        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("swf")]
        public string Swf { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonIgnore]
        public MediaEntity Logo { get; set; }
    }
}
