/*
 * Creates a new lorvino from the home screen. It decides from the current filter whether creation
 * is forced local and has the base create the descriptor. If the current filter is shared-with-me,
 * it switches to the synced list. It then hooks the editor closing and saving behaviour, adds the
 * card to the list and opens it. The count displays are not touched at creation. They are
 * incremented only once the descriptor's save-needed stream first reports that no save is needed.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace NorbeTia.Utils.Lorvino
{
    public class NewLorvinoCreator : NewLorvinoCreatorBase
    {
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly ILorvinoOpener lorvinoOpener;
        private readonly ILorvinoCountDisplayer lorvinoCountDisplayer;
        private readonly ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer;
        private readonly ILocalLorvinoCountDisplayer localLorvinoCountDisplayer;
        private readonly ILorvinoListViewModel lorvinoListViewModel;

        public NewLorvinoCreator(ILorvinoStore lorvinoStore,
            IStructuredLogging structuredLogging,
            ILorvinoFilterProvider lorvinoFilterProvider,
            ILorvinoOpener lorvinoOpener,
            ILorvinoListViewModel lorvinoListViewModel,
            ILorvinoCountDisplayer lorvinoCountDisplayer,
            ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer,
            ILocalLorvinoCountDisplayer localLorvinoCountDisplayer,
            ISchedulerHelper schedulerHelper)
            : base(lorvinoStore,
                   lorvinoListViewModel,
                   schedulerHelper,
                   structuredLogging)
        {
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.lorvinoOpener = lorvinoOpener;
            this.lorvinoCountDisplayer = lorvinoCountDisplayer;
            this.syncedLorvinoCountDisplayer = syncedLorvinoCountDisplayer;
            this.localLorvinoCountDisplayer = localLorvinoCountDisplayer;
        }

        /// <summary>
        /// Always true; creation is offered by this implementation.
        /// </summary>
        public bool IsAvailable => true;
        public override async Task CreateNewLorvinoAsync()
        {
            var currentFilter = lorvinoFilterProvider.CurrentFilter;
            // Creation is forced local unless the active list is local or the filter shared; a
            // null filter also forces local.
            var forceLocal = !(currentFilter?.LorvinoListView == LorvinoListView.LocalPrezis || currentFilter?.LorvinoFilterType == LorvinoFilterType.SharedWithMe);

            // The filter's Fid is passed along, or null when there is no filter. For example, a
            // SharedWithMe filter gives forceLocal false, and the view is switched to the synced
            // list below.
            var newLorvinoDescriptor = await CreateNewLorvinoDescriptorAsync(forceLocal, currentFilter?.Fid);

            // A null descriptor means creation failed, and nothing else happens.
            if (newLorvinoDescriptor != null)
            {
                // Under a shared-with-me filter, the list switches to synced prezis before the new
                // card is added and opened.
                if (currentFilter?.LorvinoFilterType == LorvinoFilterType.SharedWithMe)
                {
                    lorvinoFilterProvider.ShowSyncedPrezis();
                }

                // The save behaviour is hooked before the card is added and opened, so a save
                // during editing is observed.
                SetEditorClosingAndSavingBehaviour(newLorvinoDescriptor);

                // The list returns the card view model for the descriptor, which is what the
                // opener expects.
                var lorvinoCardViewModel = lorvinoListViewModel.AddOrUpdateLorvinoDescriptor(newLorvinoDescriptor);
                lorvinoOpener.OpenLorvinoCard(lorvinoCardViewModel);
            }
        }

        /// <summary>
        /// Keeps the base behaviour and adds a one-shot subscription that updates the counts.
        /// </summary>
        public override void SetEditorClosingAndSavingBehaviour(LorvinoDescriptor lorvinoDescriptor)
        {
            base.SetEditorClosingAndSavingBehaviour(lorvinoDescriptor);

            // Where and Take(1) react only to the first false value and then end the subscription.
            // For example, the sequence true, true, false, false runs the handler once, at the
            // third value. If false never arrives, the counts stay unchanged.
            lorvinoDescriptor.LorvinoState.SaveNeededStream
                .Where(saveNeeded => !saveNeeded)
                .Take(1)
                .Subscribe(saveNeeded =>
                {
                    // Hides the template chooser once the first save has completed.
                    lorvinoDescriptor.IsTemplateChooserVisible = false;

                    // Increment the lorvino count displayed for the total number of prezis
                    lorvinoCountDisplayer.NumberOfPrezis++;
                    // A local lorvino raises only the local count. Any other lorvino raises both
                    // the synced count and the owned synced count.
                    if (lorvinoDescriptor.IsLocal())
                    {
                        localLorvinoCountDisplayer.LocalLorvinoCount++;
                    }
                    else
                    {
                        syncedLorvinoCountDisplayer.SyncedLorvinoCount++;
                        syncedLorvinoCountDisplayer.OwnedSyncedLorvinoCount++;
                    }
                });
        }
    }
}
