/*
 * Lets a model hold a raw JSON token alongside its typed data, readable and settable.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using Newtonsoft.Json.Linq;

    public interface IModelWithOriginalJson
    {
        JToken OriginalJson { get; set; }

    }
}
