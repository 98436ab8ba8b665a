namespace JalleRio.Windows.Common.Models
{
    public class ObfuscatedLicenseTypeIdJsonConverter : IdBaseJsonConverter<ObfuscatedLicenseTypeId>
    {
        protected override ObfuscatedLicenseTypeId CreateId(string value)
        {
            return ObfuscatedLicenseTypeId.Create(value);
        }
    }
}
