/*
 * Combines progress, selection and descriptor access with a settable import state for one import
 * session.
 */
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IImportStatusViewModel : IProgressViewModel, ISelectableViewModel, ILorvinoDescriptorContainer
    {
        FunctionalityProgressState ImportState { get; set; }
    }
}
