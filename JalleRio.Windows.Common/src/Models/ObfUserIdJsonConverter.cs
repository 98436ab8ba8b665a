namespace JalleRio.Windows.Common.Models
{
    public class ObfUserIdJsonConverter : IdBaseJsonConverter<ObfuscatedUserId>
    {
        protected override ObfuscatedUserId CreateId(string value)
        {
            return ObfuscatedUserId.Create(value);
        }
    }
}
