using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Dialog;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// The dialog that sends the user's feedback.
    /// </summary>
    [InheritedExport]
    public interface IFeedbackDialogViewModel : IDialogViewModelBaseWithResult<DialogResult>
    {
    }
}
