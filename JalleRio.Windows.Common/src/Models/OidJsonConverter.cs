/*
 * Gives the shared id converter Oid.Create for building Oid values.
 */
namespace JalleRio.Windows.Common.Models
{
    public class OidJsonConverter : IdBaseJsonConverter<Oid>
    {
        protected override Oid CreateId(string value)
        {
            return Oid.Create(value);
        }
    }
}
