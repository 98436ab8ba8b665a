using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Exported under a string contract name, so imports must ask for "ILorvinoCopier" rather than
    /// the type.
    /// </summary>
    [Export("ILorvinoCopier")]
    public class LorvinoCopier : LoggingFunctionalityBase, ILorvinoCopier
    {
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoFilterProvider lorvinoFilterProvider;
        private readonly ILorvinoListViewModel lorvinoListViewModel;
        private readonly ISyncManager syncManager;
        private readonly I18n i18n;
        private readonly IStructuredLogging structuredLogging;

        public LorvinoCopier(ILorvinoStore lorvinoStore, ILorvinoFilterProvider lorvinoFilterProvider, ILorvinoListViewModel lorvinoListViewModel, ISyncManager syncManager, I18n i18n, IStructuredLogging structuredLogging) : base(structuredLogging)
        {
            this.lorvinoStore = lorvinoStore;
            this.lorvinoFilterProvider = lorvinoFilterProvider;
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.syncManager = syncManager;
            this.i18n = i18n;
            this.structuredLogging = structuredLogging;
        }

        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(Common.Logging.Models.Enums.LorvinoFeatureName.MakeACopy, lorvinoDescriptor);
        }

        /// <summary>
        /// Will make a copy of the specific lorvino to the user's My Prezis folder
        /// </summary>
        public virtual async Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle)
        {
            LorvinoDescriptor copyLorvino = await lorvinoStore.MakeACopyAsync(lorvinoDescriptor, lorvinoTitle: lorvinoTitle, lorvinoXml: null);
            // A null result from the store skips every UI step, and null is handed back to the
            // caller, so callers must check for it.
            if (copyLorvino != null)
            {
                // The copy goes to the top of the list, then the filter switches to local
                // presentations so the new row is visible when it gets selected.
                var lorvinoModel = lorvinoListViewModel.InsertLorvinoDescriptorToBeginning(copyLorvino);
                lorvinoFilterProvider.ShowLocalPrezis();
                lorvinoModel.IsSelected = true;
            }
            return copyLorvino;
        }

        /// <summary>
        /// Will make a copy of the specific lorvino to the user's My Prezis folder
        /// With the automatic prefix: Copy of...
        /// </summary>
        public virtual async Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            return await MakeACopyAsync(lorvinoDescriptor, GetDefaultTitleOfCopiedLorvino(lorvinoDescriptor));
        }

        /// <summary>
        /// Will make a copy of the specific lorvino to the user's My Prezis folder
        /// Automatically upload and sync it, and set sync prority to high
        /// </summary>
        public virtual async Task<LorvinoDescriptor> MakeASyncedCopyAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            string title = GetDefaultTitleOfCopiedLorvino(lorvinoDescriptor);
            // A null XML argument is passed through to the store unchanged.
            return await MakeASyncedCopyAsync(lorvinoDescriptor, title, null);
        }

        /// <summary>
        /// Will make a copy of the specific lorvino to the user's My Prezis folder
        /// Automatically upload and sync it, and set sync prority to high
        /// </summary>
        public virtual async Task<LorvinoDescriptor> MakeASyncedCopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle, string lorvinoXml)
        {
            LorvinoDescriptor copyLorvino = await lorvinoStore.MakeACopyAsync(lorvinoDescriptor, lorvinoTitle: lorvinoTitle, lorvinoXml: lorvinoXml);
            if (copyLorvino != null)
            {
                // Set before the copy is inserted or queued, so every later step sees a descriptor
                // that is already flagged for upload.
                MarkLorvinoForUpload(copyLorvino);

                var copiedLorvino = lorvinoListViewModel.InsertLorvinoDescriptorToBeginning(copyLorvino);
                lorvinoFilterProvider.ShowSyncedPrezis();
                // The copy is selected only after the priority sync call has been awaited. If that
                // call throws, the copy stays in the list unselected and the source is not saved.
                await syncManager.AddPrioritySynchronizationAsync(copyLorvino);
                copiedLorvino.IsSelected = true;
                // Saves the source descriptor passed in, not the copy; the copy's state goes to
                // the sync manager through the priority queue instead.
                await lorvinoStore.SaveLorvinoDescriptorAsync(lorvinoDescriptor);
            }

            return copyLorvino;
        }

        public virtual void MarkLorvinoForUpload(LorvinoDescriptor lorvinoDescriptor)
        {
            lorvinoDescriptor.ForceSynchronization = true;
        }

        private string GetDefaultTitleOfCopiedLorvino(LorvinoDescriptor originalLorvinoDescriptor)
        {
            // The title comes from the localized "Copy of" text built around the source title, so
            // its wording follows the current language.
            return i18n.CopyOf(originalLorvinoDescriptor.Title).Value;
        }
    }
}
