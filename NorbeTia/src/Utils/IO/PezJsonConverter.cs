using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;

namespace NorbeTia.Utils.IO
{
    /// <summary>
    /// Writes a descriptor's privacy level in a .pez file as its pez name ("local", "private", ...)
    /// and reads it back from that name.
    /// </summary>
    public class PezJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DesktopPrivacyLevel);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return JToken.Load(reader).ToString().FromPezPrivacyLevelString();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DesktopPrivacyLevel)value).ToPezPrivacyLevelString());
        }
    }
}
