/*
 * Shows the terms of use dialog; the returned task lets callers await it.
 */
using System.Reactive;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ITermsOfUseDialogViewModel
    {
        Task ShowDialogAsync();
    }
}
