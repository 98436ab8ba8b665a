/*
 * Base that keeps a model's source JToken; JsonIgnore stops it from being serialized or filled
 * from JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Common.Models
{
    public class ModelWithOriginalJson : IModelWithOriginalJson
    {
        [JsonIgnore]
        public JToken OriginalJson { get; set; }
    }
}
