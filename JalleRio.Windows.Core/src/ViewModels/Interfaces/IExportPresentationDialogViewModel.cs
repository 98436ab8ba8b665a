using JalleRio.Windows.Core.Models.Dialog;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// The dialog that picks the platforms a presentation is exported for.
    /// </summary>
    public interface IExportPresentationDialogViewModel : IDialogViewModelBaseWithResult<ExportPresentationDialogResult>
    {
    }
}
