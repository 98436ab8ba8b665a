/*
 * Declares a disposable, change-notifying collection of card view models that also works as a
 * lookup. Through five getter interfaces it resolves presentation status by Oid, export status,
 * cards and renamable view models by Lid, and cards by Oid. Cards can be inserted or moved to the
 * front, added or updated from a descriptor, removed, or cleared. The visible count is exposed
 * apart from the full collection.
 */
using JalleRio.Windows.Core.Interfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Collections.Specialized;
using System.Reactive;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    [InheritedExport]
    public interface ISynchronizedLorvinoCardViewModelCollection : IDisposable, INotifyPropertyChanged, INotifyCollectionChanged,
                                                                 ILorvinoStatusViewModelGetter<IPresentationStatusViewModel, Oid>,
                                                                 ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid>,
                                                                 ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid>,
                                                                 ILorvinoStatusViewModelGetter<IRenamableViewModel, Lid>,
                                                                 ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Oid>
    {
        /// <summary>
        /// Emits when card visibility changes, so views can recompute VisibleLorvinoCount without
        /// counting the whole collection again.
        /// </summary>
        IObservable<Unit> LorvinoCardsVisibilityChanged { get; }
        int VisibleLorvinoCount { get; }

        void InsertToBeginning(ILorvinoCardViewModel lorvinoCardViewModel);
        void MoveToBeginning(LorvinoDescriptor lorvinoDescriptor);
        void MoveToBeginning(ILorvinoCardViewModel lorvinoCardViewModel);
        void TryRemoveByLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);
        void Clear();
        /// <summary>
        /// The caller supplies the card factory, so the collection itself needs no knowledge of how
        /// cards are built.
        /// </summary>
        ILorvinoCardViewModel AddOrUpdateLorvinoCard(LorvinoDescriptor lorvinoDescriptor, Func<LorvinoDescriptor, ILorvinoCardViewModel> lorvinoCardCreator);
        /// <summary>
        /// Returns whether the card was removed.
        /// </summary>
        bool Remove(ILorvinoCardViewModel lorvinoCardViewModel);

        void RefreshLanguage();
    }
}
