/*
 * Base for creators of new items: each subclass supplies CreateNewLorvinoAsync, and the shared
 * methods cover the rest. Click logging records which UI entry point started creation. A local
 * descriptor can be created and optionally flagged for sync with a target folder. An item can also
 * be deleted and dropped from the list if its editor closes while the template chooser is still
 * showing.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public abstract class NewLorvinoCreatorBase : INewLorvinoCreator
    {
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoListViewModel lorvinoListViewModel;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly IStructuredLogging structuredLogging;

        public abstract Task CreateNewLorvinoAsync();

        public NewLorvinoCreatorBase(
            ILorvinoStore lorvinoStore, ILorvinoListViewModel lorvinoListViewModel,
            ISchedulerHelper schedulerHelper, IStructuredLogging structuredLogging)
        {
            this.lorvinoStore = lorvinoStore;
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.schedulerHelper = schedulerHelper;
            this.structuredLogging = structuredLogging;
        }

        /// <summary>
        /// These three wrappers map the sidebar, the main panel header and the main menu to their
        /// trigger values, so every entry point logs through LogNewLorvinoClicked.
        /// </summary>
        public void LogSelectedFromSidebar()
        {
            LogNewLorvinoClicked(TriggerLogFieldValues.SidebarItem);
        }

        public void LogSelectedFromHeader()
        {
            LogNewLorvinoClicked(TriggerLogFieldValues.MainPanelButton);
        }

        public void LogSelectedFromMenu()
        {
            LogNewLorvinoClicked(TriggerLogFieldValues.MainMenuItem);
        }

        /// <summary>
        /// Each entry is logged as a new-item click, and AddLorvinoCreationRightsInfo attaches
        /// creation-rights details before it is written.
        /// </summary>
        public virtual void LogNewLorvinoClicked(TriggerLogFieldValues trigger)
        {
            structuredLogging.Create(
                ActionLogFieldValues.ClickNewLorvino, ObjectLogFieldValues.Lorvino, trigger)
                .AddLorvinoCreationRightsInfo()
                .Log();
        }

        /// <summary>
        /// If the store returns null, null comes back with nothing saved. For an unsynced item the
        /// descriptor is returned unsaved and fid is ignored. A synced item is flagged for forced
        /// synchronization and saved, and any given folder is stored to be applied after upload.
        /// </summary>
        public virtual async Task<LorvinoDescriptor> CreateNewLorvinoDescriptorAsync(bool synced, Fid fid = null)
        {
            LorvinoDescriptor lorvinoDescriptor = await lorvinoStore.CreateNewLocalLorvino();
            if (lorvinoDescriptor != null)
            {
                if (synced)
                {
                    lorvinoDescriptor.ForceSynchronization = true;
                    if (fid != null)
                    {
                        lorvinoDescriptor.LorvinoState.FolderToAddAfterUpload = fid;
                    }
                    // Only synced items are saved here, which persists the flag and folder set
                    // just above.
                    await lorvinoStore.SaveLorvinoDescriptorAsync(lorvinoDescriptor);
                }
            }

            return lorvinoDescriptor;
        }

        public virtual void SetEditorClosingAndSavingBehaviour(LorvinoDescriptor lorvinoDescriptor)
        {
            // This flag marks the item as still in the template chooser; the close handler below
            // acts only while it is true.
            lorvinoDescriptor.IsTemplateChooserVisible = true;
            // Only the first editor-closed event is handled, because Take ends the subscription
            // after one value. That subscription is not stored anywhere.
            lorvinoDescriptor.LorvinoState.EditorWindowClosed.Take(1, schedulerHelper.TimerScheduler).Subscribe(_ =>
                {
                    //Do not fire repeatedly.
                    if (!lorvinoDescriptor.IsTemplateChooserVisible)
                    {
                        // If the flag was cleared before the window closed, the item is kept.
                        return;
                    }

                    // Closing while the chooser is still showing deletes the item from the store
                    // and removes it from the list. The flag is then cleared so a later event does
                    // nothing.
                    lorvinoStore.DeleteLorvino(lorvinoDescriptor);
                    lorvinoListViewModel.RemoveLorvinoDescriptor(lorvinoDescriptor);
                    lorvinoDescriptor.IsTemplateChooserVisible = false;
                });
        }
    }
}
