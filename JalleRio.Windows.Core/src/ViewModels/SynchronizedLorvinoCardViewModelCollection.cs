/*
 * Keeps an observable list of card view models sorted with the most recently modified first, with
 * an optional in-app messaging card held at the end, and recomputes which cards are visible when
 * the home screen filter state changes. Reads take a read lock and mutations a write lock.
 * Find-then-modify steps take an upgradable read lock and nest a write lock only when they change
 * the list. Filter changes arrive through the provider subscription in
 * CurrentHomeScreenStateChanged, which sets the no-result flag, adds or removes the messaging
 * card, then runs a visibility pass on a worker thread and signals LorvinoCardsVisibilityChanged.
 * Removed items are disposed, and Dispose ends the subscriptions before disposing the cards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Each import gets its own instance, so every consumer owns separate cards and subscriptions.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SynchronizedLorvinoCardViewModelCollection : ObservableCollection<ILorvinoCardViewModel>, ISynchronizedLorvinoCardViewModelCollection
    {
        /// <summary>
        /// Matches the -1 that IndexOf returns, so callers can test both lookups against one value.
        /// </summary>
        private const int NotFoundIndex = -1;

        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;
        private readonly IGlobalCancellationCoordinator globalCancellationCoordinator;
        /// <summary>
        /// Its token is the one passed to WithCancellation in UpdateLorvinoCardsVisibility, so a
        /// running parallel pass stops on exit, on logout, or when a visibility update is
        /// cancelled.
        /// </summary>
        private readonly ILocalCancellationCoordinator cancellationCoordinatorForVisibilityUpdate;

        private readonly IReaderWriterLock readerWriterLock;

        private readonly IProductCapabilities productCapabilities;
        
        private readonly List<IDisposable> subscriptions;
        /// <summary>
        /// Fires once after each completed asynchronous visibility pass; it is exposed only as
        /// IObservable, so outside code can subscribe but cannot push values.
        /// </summary>
        private readonly Subject<Unit> lorvinoCardsVisibilityChanged;

        private bool isSearchingAndHasNoResult;
        
        public SynchronizedLorvinoCardViewModelCollection(ILorvinoDescriptorFilter lorvinoDescriptorFilter,
            ILorvinoFilterProvider lorvinoFilterProvider, IGlobalCancellationCoordinator globalCancellationCoordinator,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            IReaderWriterLock readerWriterLock, IProductCapabilities productCapabilities)
        {
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
            this.globalCancellationCoordinator = globalCancellationCoordinator;
            this.readerWriterLock = readerWriterLock;
            this.productCapabilities = productCapabilities;

            // Registers the collection with WPF, passing the lock object, so change notifications
            // raised off the UI thread can reach bindings.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(this, readerWriterLock);

            cancellationCoordinatorForVisibilityUpdate = localCancellationCoordinatorFactory
                .GetLocalCancellationCoordinator(CancellationReason.Exit | CancellationReason.Logout | CancellationReason.UpdateLorvinoCardVisibility);

            lorvinoCardsVisibilityChanged = new Subject<Unit>();

            isSearchingAndHasNoResult = false;
            
            // The handles are kept so Dispose can end both subscriptions; the filter provider
            // drives CurrentHomeScreenStateChanged.
            subscriptions = new List<IDisposable>
            {
                lorvinoFilterProvider.Subscribe(CurrentHomeScreenStateChanged),
                productCapabilities.IsMultiLicenseStateChanged.Subscribe(isMultiLicense =>
                {
                    // The property reads productCapabilities on each get, so raising the
                    // notification is enough for bindings to fetch the new value.
                    NotifyPropertyChange(nameof(IsMultiLicenseUser));
                })
            };
        }

        /// <summary>
        /// Stays null until the provider first calls CurrentHomeScreenStateChanged, and it is the
        /// filter input for every visibility check.
        /// </summary>
        public HomeScreenState CurrentHomeScreenState { get; private set; }

        public IObservable<Unit> LorvinoCardsVisibilityChanged => lorvinoCardsVisibilityChanged;

        public bool IsMultiLicenseUser => productCapabilities.IsMultiLicenseUser;

        public bool IsSearchingAndHasNoResult
        {
            get => isSearchingAndHasNoResult;

            set
            {
                // This guard matters because UpdateLorvinoCardVisibility sets false for every
                // visible card, often from several threads at once, and would otherwise raise a
                // notification each time.
                if (value == isSearchingAndHasNoResult)
                {
                    return;
                }

                isSearchingAndHasNoResult = value;
                NotifyPropertyChange();
            }
        }

        public int VisibleLorvinoCount
        {
            get
            {
                using (readerWriterLock.ReadLock())
                {
                    // Runs under the read lock so that enumerating cannot fail on a concurrent add
                    // or remove.
                    return this.Count(x => x.IsRealLorvinoCard && x.IsVisible);
                }
            }
        }

        /// <summary>
        /// Moves the lorvino to the begeinning of the <see cref="SynchronizedLorvinoCardViewModelCollection"/>, in case
        /// it's not already on the very first element. Assumption: This method must not be called when the lorvino is
        /// actively being modified.
        /// </summary>
        /// <param name="lorvinoDescriptor">The <see cref="LorvinoDescriptor "/> that belongs to the <see cref="ILorvinoCardViewModel"/>
        /// to move.
        /// </param>
        public void MoveToBeginning(LorvinoDescriptor lorvinoDescriptor)
        {
            // The write lock covers both the lookup and the move, so no other writer can shift the
            // index in between.
            using (readerWriterLock.WriteLock())
            {
                var oldIndex = GetIndexByLorvinoDescriptor(lorvinoDescriptor);
                // Skips both 0, already first, and -1, not found.
                if (oldIndex > 0)
                {
                    Move(oldIndex, 0);
                }
            }
        }

        public virtual void MoveToBeginning(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            using (readerWriterLock.WriteLock())
            {
                var oldIndex = IndexOf(lorvinoCardViewModel);
                if (oldIndex > 0)
                {
                    Move(oldIndex, 0);
                }
            }
        }

        /// <summary>
        /// Linear scan that takes no lock itself, so callers must already hold one. A descriptor
        /// without a valid Lid matches only the identical instance stored in a card, while one with
        /// a valid Lid matches any card whose Lid is equal. A null descriptor returns -1.
        /// </summary>
        public virtual int GetIndexByLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            if (lorvinoDescriptor == null)
            {
                return NotFoundIndex;
            }

            for (var i = 0; i < Count; i++)
            {
                if (!lorvinoDescriptor.Lid.IsValid() && ReferenceEquals(lorvinoDescriptor, this[i].LorvinoDescriptor))
                {
                    return i;
                }

                if (lorvinoDescriptor.Lid.IsValid() && this[i].LorvinoDescriptor.Lid == lorvinoDescriptor.Lid)
                {
                    return i;
                }
            }

            return NotFoundIndex;
        }

        /// <summary>
        /// With a count of 0 while searching, the flag becomes true and both the messaging card
        /// change and the visibility pass are skipped. With a count of 0 while not searching, the
        /// flag keeps its old value. With a count of 3, the flag becomes false and the pass runs.
        /// </summary>
        public virtual void CurrentHomeScreenStateChanged(HomeScreenState newHomeScreenState)
        {
            CurrentHomeScreenState = newHomeScreenState;

            if (newHomeScreenState.CurrentlyVisibleLorvinoCount == 0)
            {
                //No prezis are visible due to filtering, but there are prezis
                if (newHomeScreenState.IsSearching)
                {
                    IsSearchingAndHasNoResult = true;
                }
            }
            else
            {
                IsSearchingAndHasNoResult = false;
            }

            if (!IsSearchingAndHasNoResult)
            {
                if (newHomeScreenState?.IsSearching == true)
                {
                    AddInAppMessagingLorvinoCardIfNotPresent();
                }
                else
                {
                    RemoveInAppMessagingLorvinoCardIfPresent();
                }

                // Not awaited, so the state change returns at once while the pass runs on a worker
                // thread.
                UpdateLorvinoCardsVisibilityAsync().IgnoreCancellationAndFailOnOtherErrors();
            }
        }

        public void Dispose()
        {
            // Subscriptions end first, so no filter change can start a pass while the cards are
            // being disposed.
            subscriptions.DisposeAll();
            subscriptions.Clear();

            this.DisposeAll();
        }

        public void TryRemoveByLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            // The search runs under the upgradable lock, and the write lock is taken only when
            // there is something to remove. RemoveAt goes through the RemoveItem override, so the
            // removed card is disposed.
            using (readerWriterLock.UpgradableReadLock())
            {
                var index = GetIndexByLorvinoDescriptor(lorvinoDescriptor);
                if (index != NotFoundIndex)
                {
                    using (readerWriterLock.WriteLock())
                    {
                        RemoveAt(index);
                    }
                }
            }
        }

        public virtual void InsertToBeginning(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            // Visibility is set before insertion, so the card appears with the right IsVisible.
            // The card is placed at index 0 whatever its LastModifiedAt.
            UpdateLorvinoCardVisibility(lorvinoCardViewModel);
            using (readerWriterLock.WriteLock())
            {
                Insert(0, lorvinoCardViewModel);
            }
        }

        public ILorvinoCardViewModel AddOrUpdateLorvinoCard(LorvinoDescriptor lorvinoDescriptor,
            Func<LorvinoDescriptor, ILorvinoCardViewModel> lorvinoCardCreator)
        {
            // One upgradable lock spans the lookup, creation and reordering. The creator runs only
            // when no card matches, and an existing card is just rechecked and moved left if
            // needed.
            using (readerWriterLock.UpgradableReadLock())
            {
                var index = GetIndexByLorvinoDescriptor(lorvinoDescriptor);
                if (index == NotFoundIndex)
                {
                    var newCard = lorvinoCardCreator(lorvinoDescriptor);
                    index = AddLorvinoCard(newCard);
                }

                return UpdateLorvinoCard(index);
            }
        }

        public virtual int AddLorvinoCard(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            using (readerWriterLock.WriteLock())
            {
                Add(lorvinoCardViewModel);
                // The new card is always appended, so its index is the last one;
                // UpdateLorvinoCard then moves it left into sorted position.
                return Count - 1;
            }
        }

        /// <summary>
        /// Determines which <see cref="ILorvinoCardViewModel" /> needs to come first in the collection.
        /// This determines the sorting order of the cards.
        /// </summary>
        /// <remarks>
        /// NOTE: a <code>true</code> returning method has a <code>true</code> returning overridden method as well!
        /// </remarks>
        public virtual bool IsFirstLeftFromSecond(ILorvinoCardViewModel first, ILorvinoCardViewModel second)
        {
            // A messaging card never goes left of another card, and every other card goes left of
            // it, so it stays last while the rest sort around it.
            if (first is InAppMessagingLorvinoCardViewModel)
            {
                return false;
            }

            if (second is InAppMessagingLorvinoCardViewModel)
            {
                return true;
            }

            // A card with time 5 goes before one with time 3. With equal times the result is
            // false, so a card does not pass an equally old neighbour.
            return first.LastModifiedAt > second.LastModifiedAt;
        }

        /// <summary>
        /// One insertion-sort step that only moves the card left and never right. With times [9, 7,
        /// 4, 8] and index 3: 8 beats 4, so newIndex becomes 2, then 8 beats 7 and it becomes 1,
        /// then 8 loses to 9. MoveItem(3, 1) yields [9, 8, 7, 4]. The card is returned whether or
        /// not it moved.
        /// </summary>
        public virtual ILorvinoCardViewModel UpdateLorvinoCard(int index)
        {
            var lorvinoCard = this[index];

            UpdateLorvinoCardVisibility(lorvinoCard);

            int newIndex = index;
            if (newIndex > 0 && IsFirstLeftFromSecond(lorvinoCard, this[newIndex - 1]))
            {
                using (readerWriterLock.WriteLock())
                {
                    newIndex--;

                    for (; newIndex > 0 && IsFirstLeftFromSecond(lorvinoCard, this[newIndex - 1]); newIndex--) ;

                    MoveItem(index, newIndex);
                }
            }

            return lorvinoCard;
        }

        public virtual async Task UpdateLorvinoCardsVisibilityAsync()
        {
            // Requests cancellation of UpdateLorvinoCardVisibility before the new pass begins, and
            // runs both off the calling thread.
            await Task.Run(async () =>
            {
                await globalCancellationCoordinator.CancelAsync(CancellationReason.UpdateLorvinoCardVisibility);
                UpdateLorvinoCardsVisibility();
            }).ConfigureAwait(continueOnCapturedContext: true);

            // Because the continuation uses the captured context, subscribers are notified on the
            // caller's context, such as the UI thread, and only after the pass ends without
            // throwing.
            lorvinoCardsVisibilityChanged.OnNext(Unit.Default);
        }

        public virtual void UpdateLorvinoCardsVisibility()
        {
            ILorvinoCardViewModel[] prezis;
            using (readerWriterLock.ReadLock())
            {
                // Copies a snapshot under the read lock, so the parallel pass never enumerates the
                // live list while other threads add or remove cards.
                prezis = new ILorvinoCardViewModel[Count];
                CopyTo(prezis, 0);
            }

            // Once the token is cancelled, WithCancellation throws OperationCanceledException and
            // ends the pass. UpdateLorvinoCardVisibility runs on several threads at once.
            prezis.Where(x => x.IsRealLorvinoCard).AsParallel()
                .WithCancellation(cancellationCoordinatorForVisibilityUpdate.Token)
                .ForAll(UpdateLorvinoCardVisibility);
        }

        public virtual void UpdateLorvinoCardVisibility(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            // A visible card clears the no-result flag, but a hidden one never sets it; only
            // CurrentHomeScreenStateChanged sets it to true.
            if (lorvinoDescriptorFilter.IsLorvinoVisible(lorvinoCardViewModel.LorvinoDescriptor, CurrentHomeScreenState))
            {
                lorvinoCardViewModel.IsVisible = true;
                IsSearchingAndHasNoResult = false;
            }
            else
            {
                lorvinoCardViewModel.IsVisible = false;
            }
        }

        public virtual void AddInAppMessagingLorvinoCardIfNotPresent()
        {
            // The messaging card applies only to multi-license users; for others, both this and
            // the removal do nothing.
            if (!productCapabilities.IsMultiLicenseUser)
            {
                return;
            }

            using (readerWriterLock.UpgradableReadLock())
            {
                // An empty collection gets no messaging card, so it never appears alone.
                if (Count == 0)
                {
                    return;
                }

                // Only the last slot is checked, because the ordering keeps the messaging card at
                // the end.
                if (!(this[Count - 1] is InAppMessagingLorvinoCardViewModel))
                {
                    AddLorvinoCard(new InAppMessagingLorvinoCardViewModel());
                }
            }
        }

        public virtual void RemoveInAppMessagingLorvinoCardIfPresent()
        {
            if (!productCapabilities.IsMultiLicenseUser)
            {
                return;
            }

            using (readerWriterLock.UpgradableReadLock())
            {
                if (Count == 0)
                {
                    return;
                }

                var lastElementIndex = Count - 1;
                // The write lock is taken only when the last card really is a messaging card.
                if (this[lastElementIndex] is InAppMessagingLorvinoCardViewModel)
                {
                    using (readerWriterLock.WriteLock())
                    {
                        RemoveAt(lastElementIndex);
                    }
                }
            }
        }

        /// <summary>
        /// These explicit implementations let one collection answer lookups by Oid or Lid for
        /// several view model interfaces. Each returns the card itself, or null when nothing
        /// matches.
        /// </summary>
        IPresentationStatusViewModel ILorvinoStatusViewModelGetter<IPresentationStatusViewModel, Oid>.
            GetViewModel(Oid oid) => GetByOid(oid);

        IExportStatusViewModel ILorvinoStatusViewModelGetter<IExportStatusViewModel, Lid>.
            GetViewModel(Lid lid) => GetByLid(lid);

        ILorvinoCardViewModel ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid>.
            GetViewModel(Lid lid) => GetByLid(lid);

        IRenamableViewModel ILorvinoStatusViewModelGetter<IRenamableViewModel, Lid>.
            GetViewModel(Lid lid) => GetByLid(lid);

        ILorvinoCardViewModel ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Oid>.
            GetViewModel(Oid oid) => GetByOid(oid);

        private ILorvinoCardViewModel GetByOid(Oid oid)
        {
            using (readerWriterLock.ReadLock())
            {
                return this.FirstOrDefault(p => p.LorvinoDescriptor.Oid == oid);
            }
        }

        private ILorvinoCardViewModel GetByLid(Lid lid)
        {
            using (readerWriterLock.ReadLock())
            {
                return this.FirstOrDefault(p => p.LorvinoDescriptor.Lid == lid);
            }
        }

        /// <summary>
        /// With CallerMemberName, a call from a property setter passes that property's name.
        /// </summary>
        private void NotifyPropertyChange([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        protected override void ClearItems()
        {
            // Items are disposed before the base clears the list, while they can still be reached.
            this.DisposeAll();

            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            // Removal calls such as RemoveAt and Remove reach this override, so each removed card
            // is disposed while its index is still valid.
            this[index].Dispose();
            base.RemoveItem(index);
        }

        public void RefreshLanguage()
        {
            // Asks each card to refresh its localized texts.
            this.Apply(pm => pm.UpdateLocalizedTexts());
        }
    }
}
