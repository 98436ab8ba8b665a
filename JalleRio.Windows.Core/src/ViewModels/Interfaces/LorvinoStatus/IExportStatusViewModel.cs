/*
 * Adds a settable export state to the inherited progress percentage and success animation flag.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IExportStatusViewModel : IProgressViewModel
    {
        FunctionalityProgressState ExportState { get; set; }
    }
}
