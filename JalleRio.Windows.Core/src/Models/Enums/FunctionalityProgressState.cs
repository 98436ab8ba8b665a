/*
 * Progress of a functionality: none, in progress, succeeded, or failed.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum FunctionalityProgressState
    {
        None,

        InProgress,

        Succeeded,

        Failed,
    }
}
