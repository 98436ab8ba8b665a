/*
 * String-valued id written to JSON as a bare string by OidJsonConverter; Empty is one shared
 * instance.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    [JsonConverter(typeof(OidJsonConverter))]
    public class Oid : IdBase
    {
        public Oid(string oid)
        {
            Value = oid;
        }

        public static Oid Empty { get; } = new Oid(string.Empty);

        public static Oid Create(string oid)
        {
            return new Oid(oid);
        }
    }
}
