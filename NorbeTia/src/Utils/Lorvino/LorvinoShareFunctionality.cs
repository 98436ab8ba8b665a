/*
 * Shows the share dialog for a lorvino descriptor and acts on the button the user chose. It can
 * show the dialog in the main window (async) or in the editor (synchronous). In the main window,
 * removing the current user takes the descriptor out of the list view model and lowers the synced
 * counters. Asking for a remote present opens a present dialog, and confirming it reopens the
 * share dialog on the Present section. Sharing is offered only while the upload-blocked preference
 * is off.
 */
using NorbeTia.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces;
using System;
using System.Threading.Tasks;

namespace NorbeTia.Utils.Lorvino
{
    public class LorvinoShareFunctionality : LorvinoShareFunctionalityBase
    {
        private readonly ICoreDialogDisplayer dialogDisplayer;

        private readonly ILorvinoListViewModel lorvinoListViewModel;

        private readonly IPreferencesDataStorage preferencesDataStorage;
        
        private readonly ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer;

        public LorvinoShareFunctionality(IHomeScreenLoggingHelper homeScreenLoggingHelper,
            ICoreDialogDisplayer dialogDisplayer, ILorvinoListViewModel lorvinoListViewModel, IPreferencesDataStorage preferencesDataStorage, 
             ISyncedLorvinoCountDisplayer syncedLorvinoCountDisplayer) :
             base(homeScreenLoggingHelper)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.lorvinoListViewModel = lorvinoListViewModel;
            this.preferencesDataStorage = preferencesDataStorage;
            this.syncedLorvinoCountDisplayer = syncedLorvinoCountDisplayer;
        }
        
        /// <summary>
        /// True only while uploads are not blocked; the flag is read from preferences on every get,
        /// so nothing is cached here.
        /// </summary>
        public override bool IsAvailable
        {
            get { return preferencesDataStorage.IsUploadBlocked == false; }
        }

        public override async Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // The plain share entry point always opens the dialog on the Share section.
            await ShareLorvinoAsync(lorvinoDescriptor, ShareSection.Share);
        }

        public override void ShareLorvinoInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection initialShareSection)
        {
            // The editor dialog returns synchronously, so the result is evaluated at once without
            // awaiting.
            var shareDialogResult = dialogDisplayer.ShowShareDialogInEditor(lorvinoDescriptor, initialShareSection);
            EvaluateShareResultInEditor(lorvinoDescriptor, shareDialogResult.Action);
        }

        /// <summary>
        /// The share dialog and its evaluation can call each other, so every confirmed present
        /// opens one more nested share dialog round.
        /// </summary>
        public virtual async Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor, ShareSection initialShareSection)
        {
            var shareDialogResult = await dialogDisplayer.ShowShareDialogInMainWindowAsync(lorvinoDescriptor, initialShareSection);
            // Evaluation waits until the dialog has closed, so any follow-up dialog opens only
            // after this one is gone.
            await EvaluateShareResultAsync(lorvinoDescriptor, shareDialogResult.Action);
        }

        public virtual async Task EvaluateShareResultAsync(LorvinoDescriptor lorvinoDescriptor, ShareDialogUserAction action)
        {
            if (action == ShareDialogUserAction.RemoveCurrentUserFromLorvino)
            {
                lorvinoListViewModel.RemoveLorvinoDescriptor(lorvinoDescriptor);
                // The removed lorvino was both shared and synced, so each counter drops by one to
                // stay in step with the list.
                syncedLorvinoCountDisplayer.SharedSyncedLorvinoCount--;
                syncedLorvinoCountDisplayer.SyncedLorvinoCount--;
            }
            else if (action == ShareDialogUserAction.ShowRemotePresent)
            {
                // Any action other than the two handled here leaves the list and counters
                // untouched.
                var presentResult = await dialogDisplayer.ShowPresentDialogInMainWindowAsync(lorvinoDescriptor);
                if (presentResult.Action == PresentDialogUserAction.Present)
                {
                    // Confirming reopens the share dialog on its Present section, not on Share.
                    await ShareLorvinoAsync(lorvinoDescriptor, ShareSection.Present);
                }
            }
        }

        /// <summary>
        /// The editor path reacts only to ShowRemotePresent; a remove-user choice is not acted on
        /// here, and the method returns 0 in every case.
        /// </summary>
        public virtual int EvaluateShareResultInEditor(LorvinoDescriptor lorvinoDescriptor, ShareDialogUserAction action)
        {
            // The && short-circuits, so the present dialog is shown only when the share action was
            // ShowRemotePresent.
            if (action == ShareDialogUserAction.ShowRemotePresent && dialogDisplayer.ShowPresentDialogInEditor(lorvinoDescriptor, true).Action == PresentDialogUserAction.Present)
            {
                ShareLorvinoInEditor(lorvinoDescriptor, ShareSection.Present);
            }
            return 0;
        }
    }
}
