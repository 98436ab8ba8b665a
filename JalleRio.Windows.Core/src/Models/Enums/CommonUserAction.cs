/*
 * Generic dialog outcome: cancel, the default choice, or the fallback.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum CommonUserAction
    {
        Cancel,

        Default,

        Fallback,
    }
}
