/*
 * Exposes one read-only flag that tells whether the current user counts as valid.
 */
namespace JalleRio.Windows.Core
{
    public interface IUserValidityChecker
    {
        bool IsValidUser { get; }
    }
}
