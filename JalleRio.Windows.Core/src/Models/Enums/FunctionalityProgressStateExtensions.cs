/*
 * Adds one predicate per FunctionalityProgressState value (None, InProgress, Succeeded and
 * Failed), each comparing the state to that single value, so callers can test a state without
 * naming the enum member.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public static class FunctionalityProgressStateExtensions
    {
        public static bool IsNone(this FunctionalityProgressState state)
        {
            return state == FunctionalityProgressState.None;
        }

        public static bool IsInProgress(this FunctionalityProgressState state)
        {
            return state == FunctionalityProgressState.InProgress;
        }

        public static bool IsSucceeded(this FunctionalityProgressState state)
        {
            return state == FunctionalityProgressState.Succeeded;
        }

        public static bool IsFailed(this FunctionalityProgressState state)
        {
            return state == FunctionalityProgressState.Failed;
        }
    }
}
