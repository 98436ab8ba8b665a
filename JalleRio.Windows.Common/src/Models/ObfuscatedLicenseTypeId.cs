using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Serialized as a plain string; the value is kept as received.
    /// </summary>
    [JsonConverter(typeof(ObfuscatedLicenseTypeIdJsonConverter))]
    public class ObfuscatedLicenseTypeId : IdBase
    {
        /// <summary>
        /// The string is stored unchanged.
        /// </summary>
        public ObfuscatedLicenseTypeId(string obfLicenseTypeId)
        {
            Value = obfLicenseTypeId;
        }

        public static ObfuscatedLicenseTypeId Create(string obfLicenseTypeId)
        {
            return new ObfuscatedLicenseTypeId(obfLicenseTypeId);
        }
    }
}
