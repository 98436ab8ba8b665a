/*
 * Needs non-whitespace text that parses as an int and differs from UserId.Invalid; "-5" passes
 * here but fails the IsValid property.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class UserIdExtensions
    {
        public static bool IsValid(this UserId id)
        {
            int numValue;
            return !string.IsNullOrWhiteSpace(id?.Value) && id != UserId.Invalid && int.TryParse(id?.Value, out numValue);
        }
    }
}
