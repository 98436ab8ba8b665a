/*
 * JSON model of one storyboard step: its images, step type, and step and action indexes.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models
{
    public class StoryboardSteps
    {
        [JsonProperty("images")]
        public StoryboardImage[] Images { get; set; }

        /// <summary>
        /// StringEnumConverter reads the type from its enum name text rather than from a number.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public StoryboardStepTypes Type { get; set; }

        [JsonProperty("step_index")]
        public int StepIndex { get; set; }

        [JsonProperty("action_index")]
        public int ActionIndex { get; set; }
    }
}
