/*
 * Reads a storyboard reply. The status arrives as a JSON string that StringEnumConverter matches
 * to a StoryboardInformationStatus member, and the steps arrive as an array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JalleRio.Windows.Common.Services.Models
{
    public class Storyboard
    {
        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public StoryboardInformationStatus Status { get; set; }

        [JsonProperty("steps")]
        public StoryboardSteps[] Steps { get; set; }
    }
}
