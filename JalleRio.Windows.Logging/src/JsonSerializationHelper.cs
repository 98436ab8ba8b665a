/*
 * Serializes any value to JSON with Json.NET. Any exception is swallowed and null is returned
 * instead, and callers check for that null.
 */
using System;
using Newtonsoft.Json;

namespace JalleRio.Windows.Logging
{
    public class JsonSerializationHelper : IJsonSerializationHelper
    {
        public string Serialize<T>(T objectToSerialize)
        {
            try
            {
                return JsonConvert.SerializeObject(objectToSerialize);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
