/*
 * True only when the id is non-null and its Value contains non-whitespace text.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class IdBaseExtensions
    {
        public static bool IsValid(this IdBase id)
        {
            return !string.IsNullOrWhiteSpace(id?.Value);
        }
    }
}
