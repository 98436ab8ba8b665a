/*
 * Valid only for a non-null id whose integer is positive; null gives false.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class OrganizationIdExtensions
    {
        public static bool IsValid(this OrganizationId id)
        {
            return id?.IntegerValue > 0;
        }
    }
}
