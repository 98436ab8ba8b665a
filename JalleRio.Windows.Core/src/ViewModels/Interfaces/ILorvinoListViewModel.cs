/*
 * Declares a disposable list view model that hosts import status sessions and a synchronized
 * collection of card view models, which it can reorder, add to, remove from, clear and load from
 * the store, by descriptor or by card.
 */
using System;
using JalleRio.Windows.Core.Interfaces;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ILorvinoListViewModel : IDisposable, IImportStatusDisplayer, IConductorItemViewModel
    {
        ISynchronizedLorvinoCardViewModelCollection LorvinoCardViewModels { get; }

        void MoveToBeginning(LorvinoDescriptor lorvinoDescriptor);
        void MoveToBeginning(ILorvinoCardViewModel lorvinoCardViewModel);
        void ClearLorvinoList();
        void RemoveLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);
        void RemoveLorvinoCard(ILorvinoCardViewModel lorvinoCardViewModel);
        ILorvinoCardViewModel InsertLorvinoDescriptorToBeginning(LorvinoDescriptor lorvinoDescriptor);
        /// <summary>
        /// Returns the card for the descriptor, whether it was newly added or an existing one was
        /// updated.
        /// </summary>
        ILorvinoCardViewModel AddOrUpdateLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);
        Task LoadLorvinoDescriptorsFromLorvinoStoreAsync();
    }
}
