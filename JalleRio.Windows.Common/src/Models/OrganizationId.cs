/*
 * Organization id kept both as an int and as its decimal string in Value, so equality and hashing
 * inherited from IdBase compare the string form. Unlike the string-based ids, its converter reads
 * and writes a JSON number.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Common.Models
{
    [JsonConverter(typeof(OrganizationIdJsonConverter))]
    public class OrganizationId : IdBase
    {
        public OrganizationId(int organizationId)
        {
            Value = organizationId.ToString();
            IntegerValue = organizationId;
        }

        public int IntegerValue { get; }

        public static OrganizationId Create(int organizationId)
        {
            return new OrganizationId(organizationId);
        }

        /// <summary>
        /// Empty is id 0, which OrganizationIdExtensions.IsValid rejects.
        /// </summary>
        public static OrganizationId Empty { get; } = Create(0);
    }

    public class OrganizationIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches OrganizationId exactly, not subclasses.
            return typeof(OrganizationId).GetTypeInfo() == objectType.GetTypeInfo();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Value<int>() converts the token; for example, JSON 42 becomes an id with Value "42"
            // and IntegerValue 42.
            var value = JToken.Load(reader).Value<int>();
            return OrganizationId.Create(value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var id = value as OrganizationId;
            writer.WriteValue(id.IntegerValue);
        }
    }
}
