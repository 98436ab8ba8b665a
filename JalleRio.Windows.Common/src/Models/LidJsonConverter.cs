/*
 * Supplies Lid.Create to the shared id converter when reading JSON strings.
 */
namespace JalleRio.Windows.Common.Models
{
    public class LidJsonConverter : IdBaseJsonConverter<Lid>
    {
        protected override Lid CreateId(string value)
        {
            return Lid.Create(value);
        }
    }
}
