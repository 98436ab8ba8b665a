/*
 * String-based user id that also parses its Value as an int at construction, exposing the number
 * and an IsValid flag. Three converters pick the JSON form: a string by default, a number, or a
 * nullable number where 0 is written as null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Common.Models
{
    [JsonConverter(typeof(UserIdJsonConverter))]
    public class UserId : IdBase
    {
        private readonly int integerValue;

        public UserId(string userId)
        {
            Value = userId;
            // Valid only when the parse succeeds and the number is positive: "42" gives 42 and
            // true, while "0" or "abc" give false, and a failed parse leaves integerValue 0.
            IsValid = int.TryParse(userId, out integerValue) && integerValue > 0;
        }

        public int IntegerValue { get { return integerValue; } }

        public bool IsValid { get; }

        public static UserId Invalid { get; } = new UserId("0");

        public static UserId Create(string userId)
        {
            return new UserId(userId);
        }

        public static UserId Create(int userId)
        {
            return new UserId(userId.ToString());
        }
    }

    public class UserIdJsonConverter : IdBaseJsonConverter<UserId>
    {
        protected override UserId CreateId(string value)
        {
            return UserId.Create(value);
        }
    }

    public class UserIdAsIntegerJsonConverter : UserIdJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = JToken.Load(reader).Value<int>();
            return UserId.Create(value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var id = value as UserId;
            writer.WriteValue(id.IntegerValue);
        }
    }

    public class UserIdAsNullableIntegerJsonConverter : UserIdJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = JToken.Load(reader).Value<int?>();
            // A JSON null is read as user 0, which is not valid.
            return UserId.Create(value ?? 0);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var id = (value as UserId).IntegerValue;
            // Writes 0 as JSON null, so an id of 0 and null read back as the same UserId.
            writer.WriteValue(id == 0 ? default(int?) : id);
        }
    }
}
