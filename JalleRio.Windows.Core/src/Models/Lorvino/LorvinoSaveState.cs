/*
 * Save state of a lorvino, plus the outcome of saving before closing.
 */
namespace JalleRio.Windows.Core.Models.Lorvino
{
    public enum LorvinoSaveState
    {
        None,
        
        Dirty,
        
        Saved,
        
        SaveFailed,
        
        SaveFailedCannotRetry,
    }

    public enum SaveLorvinoBeforeClosingResult
    {
        Completed,

        Failed,

        Cancelled
    }
}
