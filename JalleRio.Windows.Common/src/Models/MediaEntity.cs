/*
 * Reference to a media file; FileName, UnifiedUrl and Url go to JSON, while JsonIgnore keeps
 * Required and MediaState out in both directions.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    public class MediaEntity
    {
        public string FileName { get; set; }

        public string UnifiedUrl { get; set; }

        [JsonIgnore]
        public bool Required { get; set; }

        [JsonIgnore]
        public MediaState MediaState { get; set; }

        public string Url { get; set; }
    }
}
