/*
 * Holds a settable progress percentage and whether a success animation shows.
 */
namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IProgressViewModel
    {
        double ProgressPercentage { get; set; }
        bool IsDisplayingSuccessAnimation { get; set; }
    }
}
