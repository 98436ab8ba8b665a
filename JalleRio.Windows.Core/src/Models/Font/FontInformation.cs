/*
 * Maps the JSON fonts array onto a list of font families.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.Core.Models.Font
{
    public class FontInformation
    {
        [JsonProperty("fonts")]
        public IList<FontFamily> FontFamilies { get; set; }
    }
}
