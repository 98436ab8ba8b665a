/*
 * MEF-exported contract that wraps Newtonsoft.Json to serialize and deserialize objects, each call
 * optionally with extra converters, and to read single values from JSON text by key.
 */
using System.ComponentModel.Composition;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
    public interface ISerializationHelper
    {
        string Serialize<T>(T objectToSerialize, params JsonConverter[] jsonConverter);

        T Deserialize<T>(string deserializable, params JsonConverter[] jsonConverter);

        /// <summary>
        /// The generic form returns the value converted to T. The overload below returns the raw
        /// JToken.
        /// </summary>
        T GetValueFromJson<T>(string json, string key);

        JToken GetValueFromJson(string json, string key);

        object Deserialize(string deserializable, System.Type type, params JsonConverter[] jsonConverter);
    }
}
