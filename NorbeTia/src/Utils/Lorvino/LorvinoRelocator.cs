/*
 * Moves a lorvino between the local and synced lists on the home screen, and logs the matching
 * context-menu clicks. A move to local restricts the lorvino from synchronization, makes a copy
 * with the same title and deletes the original card only if the copy succeeded. A move to synced
 * sets the descriptor's sync flags, saves it, shows the synced list and shifts one unit between
 * the two count displays. It then queues a priority synchronization when online. Both moves drive
 * the card view model's fade transition around these steps.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils.Lorvino
{
    public class LorvinoRelocator : ILorvinoRelocator
    {
        private readonly IHomeScreenLoggingHelper homeScreenLoggingHelper;
        private readonly ISyncManager syncManager;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ILorvinoRemover lorvinoRemover;
        private readonly ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid> lorvinoCardViewModelGetter;
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoCopier lorvinoCopier;
        private readonly ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer;
        private readonly ILocalLorvinoCountDisplayer localLorvinoCountDisplayer;

        public LorvinoRelocator(
            IHomeScreenLoggingHelper homeScreenLoggingHelper,
            IConnectionHealthChecker connectionHealthChecker,
            ISyncManager syncManager,
            ILorvinoFilterProvider lorvinoFilterProvider,
            ILorvinoRemover lorvinoRemover,
            ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer,
            ILocalLorvinoCountDisplayer localLorvinoCountDisplayer,
            ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid> lorvinoCardViewModelGetter, 
            ILorvinoStore lorvinoStore, 
            ILorvinoCopier lorvinoCopier)
        {
            this.homeScreenLoggingHelper = homeScreenLoggingHelper;
            this.connectionHealthChecker = connectionHealthChecker;
            this.syncManager = syncManager;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.lorvinoRemover = lorvinoRemover;
            this.syncedLorvinoCountDisplayer = syncedLorvinoCountDisplayer;
            this.localLorvinoCountDisplayer = localLorvinoCountDisplayer;
            this.lorvinoCardViewModelGetter = lorvinoCardViewModelGetter;
            this.lorvinoStore = lorvinoStore;
            this.lorvinoCopier = lorvinoCopier;
        }

        /// <summary>
        /// Always true; relocation is offered by this implementation.
        /// </summary>
        public bool IsAvailable => true;

        public void LogMoveToSyncedSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            homeScreenLoggingHelper.LogUserClicksOnContextMenu(LorvinoFeatureName.MoveToSynced, lorvinoDescriptor);
        }

        public void LogMoveToLocalSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            homeScreenLoggingHelper.LogUserClicksOnContextMenu(LorvinoFeatureName.MoveToLocal, lorvinoDescriptor);
        }



        public async Task MoveToLocalAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // The card view model is looked up by Lid, and both moves use it without a null check.
            var lorvinoCard = GetViewModel(lorvinoDescriptor);

            // Move-to-synced is disabled on the card before the fade starts; this method sets it
            // back on neither path.
            lorvinoCard.IsMoveToSyncedEnabled = false;
            await lorvinoCard.StartFadeTransitionAsync();

            // Synchronization of the original Lid is restricted before the copy is made.
            await syncManager.RestrictLorvinoFromSynchronizationAsync(lorvinoDescriptor.Lid);
            lorvinoCard.IsSelected = false;

            // The copy keeps the original title. A non-null result counts as success, after which
            // the original card and its lorvino go through the remover.
            var result = await lorvinoCopier.MakeACopyAsync(lorvinoDescriptor, lorvinoDescriptor.Title);

            if (result != null)
            {
                await lorvinoRemover.DeleteLorvinoAsync(lorvinoCard);
            }
            else // failure 
            {
                // the home screen is not refreshed so the unsuccessfull move to local will cause no change in the number in home screen
                lorvinoCard.IsSelected = true;
                // Resetting the fade together with reselecting the card returns it to its look
                // before the move.
                lorvinoCard.ResetFadeTransition();
            }
        }

        /// <summary>
        /// The descriptor is saved before the UI work so the flags set below are stored even if its
        /// state changes while waiting.
        /// </summary>
        public async Task MoveToSyncedAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            var lorvinoCardVM = GetViewModel(lorvinoDescriptor);
            await lorvinoCardVM.StartFadeTransitionAsync();

            // Marks the lorvino as downloadable, not deleted and forced to synchronize.
            lorvinoDescriptor.IsDownloadable = true;
            lorvinoDescriptor.IsDeleted = false;
            lorvinoDescriptor.ForceSynchronization = true;

            // Save LorvinoDescriptor explicitly, because the state might change again while waiting for thumbnail generation
            await lorvinoStore.SaveLorvinoDescriptorAsync(lorvinoDescriptor);

            // The card is deselected before the filter switches to the synced list and reselected
            // afterwards.
            lorvinoCardVM.IsSelected = false;
            lorvinoFilterProvider.ShowSyncedPrezis();
            lorvinoCardVM.IsSelected = true;
            
            // The counts are adjusted by one in each direction directly rather than by reloading
            // the lists.
            syncedLorvinoCountDisplayer.SyncedLorvinoCount++;
            localLorvinoCountDisplayer.LocalLorvinoCount--;

            await lorvinoCardVM.FinishFadeTransitionAsync();

            // A priority synchronization is queued only when online. Offline, the saved
            // ForceSynchronization flag is the only sync request made here.
            if (connectionHealthChecker.IsOnline)
            {
                await syncManager.AddPrioritySynchronizationAsync(lorvinoDescriptor);
            }
        }

        /// <summary>
        /// Resolves the card view model for the descriptor's Lid.
        /// </summary>
        private ILorvinoCardViewModel GetViewModel(LorvinoDescriptor lorvinoDescriptor)
        {
            return lorvinoCardViewModelGetter.GetViewModel(lorvinoDescriptor.Lid);
        }
    }
}
