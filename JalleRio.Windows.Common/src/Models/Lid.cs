/*
 * String-valued id that Json.NET reads and writes as a bare string through LidJsonConverter; Empty
 * is one shared instance.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    [JsonConverter(typeof(LidJsonConverter))]
    public class Lid : IdBase
    {
        public Lid(string lid)
        {
            Value = lid;
        }

        public static Lid Empty { get; } = new Lid(string.Empty);

        public static Lid Create(string lid)
        {
            return new Lid(lid);
        }
    }
}
