/*
 * Declares the contract for a bindable, disposable list of filter view models, with one selected
 * filter, a folder-creation flag, and async operations to rename, delete and create filters.
 */
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ILorvinoFilterListViewModel : IObservableCollection<ILorvinoFilterViewModel>, System.IDisposable
    {
        ILorvinoFilterViewModel SelectedFilter { get; set; }
        bool IsCreatingFolder { get; set; }

        void StartRenameSelectedFilter();
        Task FinishRenameSelectedFolderAsync();
        void LogRenameClosedByPressingEscape();

        Task DeleteSelectedFilterAsync();
        Task CreateFilterAsync();
    }
}
