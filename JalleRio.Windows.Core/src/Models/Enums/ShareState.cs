/*
 * Lorvino share state: private, hidden, or public, in that order.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum ShareState
    {
        Private,

        Hidden,

        Public
    }
}
