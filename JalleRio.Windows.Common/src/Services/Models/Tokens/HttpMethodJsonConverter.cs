/*
 * Converts between a JSON string and HttpMethod for the token models that carry the HTTP method of
 * a call.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Services.Models.Tokens {
    /// <summary>
    /// Reads and writes an HttpMethod as its name, e.g. "POST".
    /// </summary>
    public class HttpMethodJsonConverter : JsonConverter {
        public override bool CanConvert(Type objectType) => objectType == typeof(HttpMethod);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            var method = reader.Value as string;
            // Upper-casing makes "post" and "POST" the same method, e.g. "get" reads as GET; a
            // null, empty or non-string value reads as null.
            return string.IsNullOrEmpty(method) ? null : new HttpMethod(method.ToUpperInvariant());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // A null method is written as a JSON null.
            writer.WriteValue(((HttpMethod)value)?.Method);
        }
    }
}
