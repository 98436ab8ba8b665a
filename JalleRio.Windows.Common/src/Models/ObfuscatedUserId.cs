/*
 * String-valued id serialized as a bare JSON string by ObfUserIdJsonConverter; Empty is one shared
 * instance whose Value fails the IsValid extension.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    [JsonConverter(typeof(ObfUserIdJsonConverter))]
    public class ObfuscatedUserId : IdBase
    {
        public ObfuscatedUserId(string obfUserId)
        {
            Value = obfUserId;
        }

        public static ObfuscatedUserId Empty { get; } = new ObfuscatedUserId(string.Empty);

        public static ObfuscatedUserId Create(string obfUserId)
        {
            return new ObfuscatedUserId(obfUserId);
        }
    }
}
