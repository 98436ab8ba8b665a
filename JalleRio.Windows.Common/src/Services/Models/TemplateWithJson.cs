/*
 * Template that also keeps the JSON it came from; OriginalJson is ignored by serialization both
 * ways and must be set in code.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Common.Services.Models
{
    public class TemplateWithJson : Template, IModelWithOriginalJson
    {
        #region Implementation of IModelWithOriginalJson

        [JsonIgnore]
        public Newtonsoft.Json.Linq.JToken OriginalJson { get; set; }

        #endregion
    }
}
