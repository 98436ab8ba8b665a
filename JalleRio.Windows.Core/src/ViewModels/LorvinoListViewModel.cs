using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using JetBrains.Annotations;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Core.ViewModels
{
    /// <summary>
    /// Prezis container display, where Lorvino card and status messages are shown.
    /// </summary>
    [Export("ILorvinoListViewModel")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LorvinoListViewModel : ScreenBase, ILorvinoListViewModel
    {
        /// <summary>
        /// Drives the remote-list reconciliation; its LorvinoListDownloaded stream is subscribed
        /// in the constructor and released in Dispose.
        /// </summary>
        private readonly ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IObjectFactory objectFactory;
        private readonly ISynchronizedLorvinoCardViewModelCollection synchronizedLorvinoCardViewModels;
        private readonly IChildWindowStatusMonitor childWindowStatusMonitor;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly ILorvinoCountDisplayer lorvinoCountDisplayer;
        private readonly ISyncManager syncManager;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly ILorvinoDescriptorFactory lorvinoDescriptorFactory;
        /// <summary>
        /// Holds every subscription made in the constructor so Dispose can release them together;
        /// entries are never added after construction.
        /// </summary>
        private readonly List<IDisposable> subscriptions;

        /// <summary>
        /// Load waits this long before filling the list so the container's entry animation finishes
        /// first; 500 ms here.
        /// </summary>
        public static readonly TimeSpan TransitionAnimationDuration = TimeSpan.FromMilliseconds(500.0);

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="lorvinoDescriptorSyncManager"></param>
        /// <param name="lorvinoStore"></param>
        /// <param name="synchronizedLorvinoCardViewModels"></param>
        /// <param name="objectFactory"></param>
        /// <param name="localCancellationCoordinatorFactory"></param>
        /// <param name="childWindowStatusMonitor"></param>
        /// <param name="localizationManager"></param>
        [ImportingConstructor]
        public LorvinoListViewModel(ILorvinoDescriptorSyncManager lorvinoDescriptorSyncManager, ILorvinoStore lorvinoStore,
            ISynchronizedLorvinoCardViewModelCollection synchronizedLorvinoCardViewModels, IObjectFactory objectFactory,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            IChildWindowStatusMonitor childWindowStatusMonitor, ILocalizationManager localizationManager,
            ILorvinoFilterProvider lorvinoFilterProvider, ILorvinoCountDisplayer lorvinoCountDisplayer,
            ISyncManager syncManager, ILorvinoDescriptorFactory lorvinoDescriptorFactory)
        {
            this.lorvinoDescriptorSyncManager = lorvinoDescriptorSyncManager;
            this.lorvinoStore = lorvinoStore;
            this.synchronizedLorvinoCardViewModels = synchronizedLorvinoCardViewModels;
            this.objectFactory = objectFactory;
            this.childWindowStatusMonitor = childWindowStatusMonitor;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.lorvinoCountDisplayer = lorvinoCountDisplayer;
            this.syncManager = syncManager;
            this.lorvinoDescriptorFactory = lorvinoDescriptorFactory;

            // Loads run through this coordinator so exit or logout cancels a load in progress
            // instead of letting it keep filling the list.
            localCancellationCoordinator =
                localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit |
                                                                                    CancellationReason.Logout);

            // Both subscriptions live as long as this view model and hold a reference to it until
            // Dispose runs.
            subscriptions = new List<IDisposable>
            {
                localizationManager.CultureChanged.Subscribe(_ => LorvinoCardViewModels.RefreshLanguage()),
                lorvinoDescriptorSyncManager.LorvinoListDownloaded.Subscribe(LorvinoListDownloaded)
            };
        }

        /// <summary>
        /// Lorvino card view models, to use in binding.
        /// </summary>
        public ISynchronizedLorvinoCardViewModelCollection LorvinoCardViewModels
        {
            get { return synchronizedLorvinoCardViewModels; }
        }

        /// <summary>
        /// Always true; this list view has no unsupported state.
        /// </summary>
        public bool IsSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Removes a LorvinoDescriptor from the lorvino card list.
        /// </summary>
        /// <param name="lorvinoDescriptor">The LorvinoDescriptor to remove.</param>
        public void RemoveLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            // TryRemove tolerates a descriptor with no card, so calling this for an item never
            // listed only refreshes the count.
            LorvinoCardViewModels.TryRemoveByLorvinoDescriptor(lorvinoDescriptor);
            UpdateLorvinoCount();
        }
        
        /// <summary>
        /// Removes a LorvinoCard view model from the lorvino card list.
        /// </summary>
        /// <param name="lorvinoCardViewModel">The lorvino card view model to remove.</param>
        public void RemoveLorvinoCard(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            LorvinoCardViewModels.Remove(lorvinoCardViewModel);
            UpdateLorvinoCount();
        }

        /// <summary>
        /// Clears the lorvino list.
        /// </summary>
        public void ClearLorvinoList()
        {
            // The count is refreshed after every change to membership, so the displayed number
            // follows the visible cards, not the store.
            LorvinoCardViewModels.Clear();
            UpdateLorvinoCount();
        }

        /// <summary>
        /// Moves a Lorvino to the beginning of the list based on LorvinoDescriptor.
        /// </summary>
        /// <param name="lorvinoDescriptor">The descriptor of the lorvino to move.</param>
        public void MoveToBeginning([NotNull] LorvinoDescriptor lorvinoDescriptor)
        {
            // Reordering does not change membership, so the count is left as it is.
            LorvinoCardViewModels.MoveToBeginning(lorvinoDescriptor);
        }

        /// <summary>
        /// Moves a Lorvino to the beginning of the list based on a LorvinoCardViewModel.
        /// </summary>
        /// <param name="lorvinoCardViewModel">The view model of the lorvino card to move.</param>
        public void MoveToBeginning([NotNull] ILorvinoCardViewModel lorvinoCardViewModel)
        {
            LorvinoCardViewModels.MoveToBeginning(lorvinoCardViewModel);
        }

        /// <summary>
        /// Inserts a LorvinoDescriptor at the beginning of the list. Mostly for new prezis.
        /// </summary>
        /// <param name="lorvinoDescriptor">The descriptor of the lorvino to insert.</param>
        /// <returns>For convenience it returns the new LorvinoCardViewModel</returns>
        public virtual ILorvinoCardViewModel InsertLorvinoDescriptorToBeginning([NotNull] LorvinoDescriptor lorvinoDescriptor)
        {
            // The card is built through the factory here, not through CreateLorvinoCard, so
            // overriding that method does not affect inserts.
            var cardViewModel = objectFactory.CreateLorvinoCard(lorvinoDescriptor);
            LorvinoCardViewModels.InsertToBeginning(cardViewModel);
            UpdateLorvinoCount();

            return cardViewModel;
        }

        /// <summary>
        /// Adds or updates a LorvinoDescriptor in the lorvino card list.
        /// </summary>
        /// <param name="lorvinoDescriptor">The descriptor of the lorvino to add or update.</param>
        /// <returns>The LorvinoCardViewModel for the lorvino.</returns>
        public virtual ILorvinoCardViewModel AddOrUpdateLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            // The collection decides between updating an existing card and creating one through
            // CreateLorvinoCard, so repeated downloads do not duplicate cards.
            var lorvinoCard = LorvinoCardViewModels.AddOrUpdateLorvinoCard(lorvinoDescriptor, CreateLorvinoCard);
            UpdateLorvinoCount();
            return lorvinoCard;
        }

        public ILorvinoCardViewModel CreateLorvinoCard(LorvinoDescriptor lorvinoDescriptor)
        {
            return objectFactory.CreateLorvinoCard(lorvinoDescriptor);
        }

        /// <summary>
        /// Load all prezis to the lorvino card list once the view model is attached to a view.
        /// </summary>
        public async Task LoadLorvinoDescriptorsFromLorvinoStoreAsync()
        {
            // Waits until the Lorvino container is in place, so the mosaic animation effect runs smoothly.
            await Task.Yield();
            // Yield first returns control to the caller so the view can attach before the delay
            // starts counting.
            await Task.Delay(TransitionAnimationDuration);

            // Cancellation ends the load through the token the coordinator passes to the loader.
            await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(LoadLorvinoDescriptorsFromLorvinoStore);
        }

        /// <summary>
        /// Adds all descriptors in the store to the lorvino list.
        /// </summary>
        /// <param name="cancellationToken"></param>
        public virtual void LoadLorvinoDescriptorsFromLorvinoStore(CancellationToken cancellationToken)
        {
            // Deleted items stay only when local-only, since the server never reports on those;
            // newest first, so the list fills top-down. A null clone means nothing to load.
            foreach (var lorvinoDescriptor in lorvinoStore.LorvinoDescriptorsClone?
                .Where(t => !t.IsDeleted || t.PrivacyLevel == Common.Models.DesktopPrivacyLevel.Local)
                .OrderByDescending(x => x.LastModifiedAt) ?? Enumerable.Empty<LorvinoDescriptor>())
            {
                // Checked per item, so cancellation leaves a partly filled list rather than
                // rolling back.
                cancellationToken.ThrowIfCancellationRequested();
                AddOrUpdateLorvinoDescriptor(lorvinoDescriptor);
            }
        }

        /// <summary>
        /// Creates an import status view model, and adds it to the list.
        /// </summary>
        /// <returns>The new import status view model.</returns>
        public IImportStatusViewModel AddNewImportSessionStatusViewModel()
        {
            var lorvinoDescriptor = lorvinoDescriptorFactory.CreatePlaceholderForImport();
            var importStatusViewModel = InsertLorvinoDescriptorToBeginning(lorvinoDescriptor);

            // The filter switches to local items so the new placeholder is not hidden by a
            // remote-only filter.
            lorvinoFilterProvider.ShowLocalPrezis();

            // Relies on the factory returning an import status card for placeholder descriptors;
            // otherwise this cast throws.
            return (IImportStatusViewModel) importStatusViewModel;
        }

        /// <summary>
        /// Removes an ImportSession view model from the list.
        /// </summary>
        /// <param name="importStatusViewModel"></param>
        public void RemoveImportSession(IImportStatusViewModel importStatusViewModel)
        {
            // Unlike the other removals this does not refresh the displayed count.
            synchronizedLorvinoCardViewModels.TryRemoveByLorvinoDescriptor(importStatusViewModel.LorvinoDescriptor);
        }

        /// <summary>
        /// Disposes subscriptions and unsubscribes from events.
        /// </summary>
        public void Dispose()
        {
            // Subscriptions are disposed before the card collection so no download or culture
            // change can reach a disposed collection.
            subscriptions.DisposeAll();
            subscriptions.Clear();

            LorvinoCardViewModels.Dispose();
        }

        /// <summary>
        /// Removes all the prezis from the local database, which the server reconized as deleted.
        /// Skips over the prezis, which:
        /// <list type="bullet">
        /// <item>have an editor opened</item>
        /// <item>are syncing</item>
        /// </list>
        /// </summary>
        public virtual void DeleteRemoteDeletedPrezis()
        {
            foreach (var lorvinoDescriptor in lorvinoStore.GetRemoteDeletedPrezis())
            {
                // An item with an open editor or a running sync is kept in both list and store and
                // is retried after the next download.
                if (!childWindowStatusMonitor.IsEditorOpened(lorvinoDescriptor.Lid) && !syncManager.IsLorvinoSyncing(lorvinoDescriptor.Lid))
                {
                    // The card is removed before the store entry, so the view never shows a card
                    // whose data is already gone.
                    RemoveLorvinoDescriptor(lorvinoDescriptor);
                    lorvinoStore.DeleteLorvino(lorvinoDescriptor);
                }
            }
        }

        private void UpdateLorvinoCount()
        {
            // Takes the visible count, so filtered-out cards are not counted.
            lorvinoCountDisplayer.NumberOfPrezis = synchronizedLorvinoCardViewModels.VisibleLorvinoCount;
        }

        #region Event handlers

        /// <summary>
        /// Method, which handles download the lorvino list from server.
        /// </summary>
        /// <param name="lorvinoDescriptors"></param>
        public virtual void LorvinoListDownloaded(LorvinoDescriptor[] lorvinoDescriptors)
        {
            // Every downloaded descriptor is merged before the deletion pass, so the pass sees the
            // store state the download produced.
            lorvinoDescriptors.Apply(lorvinoDescriptor =>
            {
                AddOrUpdateLorvinoDescriptor(lorvinoDescriptor);
            });

            DeleteRemoteDeletedPrezis();
        }
        
        #endregion
    }
}
