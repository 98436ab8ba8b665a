/*
 * Deletes a lorvino on the user's behalf and keeps the rest of the app in step with it.
 * DeleteLorvinoWithConfirmationAsync checks the delete permission and asks for confirmation in a
 * dialog whose text depends on local, online or offline state. On confirmation it restricts the
 * lorvino from synchronization and hands off to DeleteLorvinoAsync. That method wraps
 * DeleteLorvinoBaseAync with started, finished or failed logging. The base removes the lorvino
 * from the local store or the cloud, drops its card, adjusts the counters and asks the folder
 * store to remove it from all folders.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    #region LorvinoRemover

    /// <summary>
    /// Exported under a string contract name, so importers must ask for "ILorvinoRemover" by that
    /// exact name rather than by type.
    /// </summary>
    [Export("ILorvinoRemover")]
    public class LorvinoRemover : LoggingFunctionalityBase, ILorvinoRemover
    {
        /// <summary>
        /// Collaborators are set once in the constructor and never reassigned; structuredLogging is
        /// kept here as well as being passed to the base class.
        /// </summary>
        readonly ILorvinoDescriptorSyncManager            lorvinoDescriptorSyncManager;
        readonly ILorvinoStore                            lorvinoStore;
        readonly IFolderStore                           folderStore;
        readonly ILorvinoListViewModel                    lorvinoListViewModel;
        readonly IPermissionHandler                     permissionHandler;
        readonly IConnectionHealthChecker               connectionHealthChecker;
        readonly IDialogDisplayer                       dialogDisplayer;
        readonly ISyncManager                           syncManager;
        readonly ISyncedLorvinoCountDisplayer             syncedLorvinoCountDisplayer;
        readonly ILocalLorvinoCountDisplayer              localLorvinoCountDisplayer;
        readonly IPreferencesDataStorage                preferencesDataStorage;
        readonly IStructuredLogging                     structuredLogging;
        readonly I18n                                   i18n;

        public LorvinoRemover(ILorvinoDescriptorSyncManager            lorvinoDescriptorSyncManager,
                            ILorvinoStore                            lorvinoStore,
                            IFolderStore                           folderStore,
                            ILorvinoListViewModel                    lorvinoListViewModel,
                            IPermissionHandler                     permissionHandler,
                            IConnectionHealthChecker               connectionHealthChecker,
                            IDialogDisplayer                       dialogDisplayer,
                            ISyncManager                           syncManager,
                            ISyncedLorvinoCountDisplayer             syncedLorvinoCountDisplayer,
                            ILocalLorvinoCountDisplayer              localLorvinoCountDisplayer,
                            IPreferencesDataStorage                preferencesDataStorage,
                            IStructuredLogging                     structuredLogging,
                            I18n                                   i18n)
            : base(structuredLogging)
        {
            this.lorvinoDescriptorSyncManager   = lorvinoDescriptorSyncManager;
            this.lorvinoStore                   = lorvinoStore;
            this.folderStore                  = folderStore;
            this.lorvinoListViewModel           = lorvinoListViewModel;
            this.permissionHandler            = permissionHandler;
            this.connectionHealthChecker      = connectionHealthChecker;
            this.dialogDisplayer              = dialogDisplayer;
            this.syncManager                  = syncManager;
            this.syncedLorvinoCountDisplayer    = syncedLorvinoCountDisplayer;
            this.localLorvinoCountDisplayer     = localLorvinoCountDisplayer;
            this.preferencesDataStorage       = preferencesDataStorage;
            this.structuredLogging            = structuredLogging;
            this.i18n                         = i18n;
        }

        /// <summary>
        /// Only records the context-menu click; it does not start the delete, which goes through
        /// DeleteLorvinoWithConfirmationAsync.
        /// </summary>
        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.Delete, lorvinoDescriptor);
        }

        /// <summary>
        /// Without the delete permission the method returns at once, with no dialog and no log
        /// entry. Only the default button counts as confirmation; any other result skips the sync
        /// restriction and the delete.
        /// </summary>
        public async Task DeleteLorvinoWithConfirmationAsync(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            LorvinoDescriptor lorvinoDescriptor = lorvinoCardViewModel.LorvinoDescriptor;

            // Perform checking to see if the user has enough permission to delete lorvino
            if (permissionHandler.HasPermission(LorvinoFeatureName.Delete, lorvinoDescriptor))
            {
                // The dialog text depends on where the lorvino lives. A local copy gets one
                // message. A cloud copy gets an online message that names the title, or a
                // different message when offline.
                I18nString title = LorvinoDescriptorExtensions.IsCurrentlyLocal(lorvinoDescriptor)
                                       ? i18n.DeleteLorvinoLocal
                                       : (connectionHealthChecker.IsOnline
                                              ? i18n.DeleteLorvinoOnline(lorvinoDescriptor.Title)
                                              : i18n.DeleteLorvinoOffline);

                // The chosen text is the message and the heading names the lorvino; the card
                // thumbnail is shown with fixed size values, and the dialog is parented to the
                // main window.
                MessageBoxResult result = await dialogDisplayer.ShowMessageBoxAsync(title, i18n.DeleteLorvinoTitle(lorvinoDescriptor.Title))
                                                               .WithParent(WindowId.MainWindow)
                                                               .WithImage(lorvinoCardViewModel.LorvinoCardThumbnailUri,
                                                                          90d,
                                                                          68d)
                                                               .WithDefaultButton(i18n.DeleteLorvinoButton)
                                                               .WithCancelButton(i18n.CancelButton);

                // Check that the user confirmed the dialog
                if (result.IsDefaultSelected)
                {
                    // Sync is restricted before the delete starts, so a running synchronization
                    // does not bring the lorvino back or upload it while it is being removed.
                    await syncManager.RestrictLorvinoFromSynchronizationAsync(lorvinoDescriptor.Lid);
                    await DeleteLorvinoAsync(lorvinoCardViewModel);
                }
                // This runs for both confirm and cancel, so a cancelled dialog is logged too. It
                // only runs after DeleteLorvinoAsync has finished when the user confirmed.
                LogDeleteDialogActivity(lorvinoDescriptor, result.IsDefaultSelected, result.IsDialogClosedUsingTheKeyboard);
            }
        }

        /// <summary>
        /// Maps the dialog outcome onto log fields: confirmed becomes Delete and anything else
        /// Cancel, keyboard-closed becomes Keyboard and anything else UIClick. For example, a
        /// result with IsDefaultSelected false and IsDialogClosedUsingTheKeyboard true is logged as
        /// Cancel with Keyboard.
        /// </summary>
        void LogDeleteDialogActivity(LorvinoDescriptor lorvinoDescriptor, bool isDeleteConfirmed, bool isClosedUsingTheKeyboard)
        {
            ActionLogFieldValues actionLogFieldValues = isDeleteConfirmed ? ActionLogFieldValues.Delete : ActionLogFieldValues.Cancel;
            TriggerLogFieldValues triggerLogFieldValues = isClosedUsingTheKeyboard ? TriggerLogFieldValues.Keyboard : TriggerLogFieldValues.UIClick;
            structuredLogging.Create(actionLogFieldValues, ObjectLogFieldValues.PrezzNameTextBox, triggerLogFieldValues)
                             .WithLorvinoIds(lorvinoDescriptor)
                             .WithDetailedLorvinoInfo(lorvinoDescriptor)
                             .Log();
        }

        /// <summary>
        /// A null view model is logged as Started with the null flag set, then as Failed, and
        /// nothing is deleted. Otherwise the final entry is Finished when DeleteLorvinoBaseAync
        /// returns true and Failed when it returns false.
        /// </summary>
        public virtual async Task DeleteLorvinoAsync(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            bool isNull = lorvinoCardViewModel == null;

            structuredLogging.LogLorvinoDeleteBackgroundProcess(StatusLogFieldValues.Started, isNull);
            if (isNull)
            {
                structuredLogging.LogLorvinoDeleteBackgroundProcess(StatusLogFieldValues.Failed, true);
                return;
            }

            bool isSuccessful = await DeleteLorvinoBaseAync(lorvinoCardViewModel);

            structuredLogging.LogLorvinoDeleteBackgroundProcess
                (isSuccessful
                     ? StatusLogFieldValues.Finished
                     : StatusLogFieldValues.Failed,
                 false);
        }

        /// <summary>
        /// Returns false only when the card has no descriptor; once a descriptor is present every
        /// step runs and the result is true, while exceptions from the store, cloud or folder calls
        /// reach the caller. The view model itself must not be null, since it is read before any
        /// check; DeleteLorvinoAsync guards that case.
        /// </summary>
        public virtual async Task<bool> DeleteLorvinoBaseAync(ILorvinoCardViewModel lorvinoCardViewModel)
        {
            // Check if there is a point in proceeding otherwise return
            LorvinoDescriptor lorvinoDescriptor = lorvinoCardViewModel.LorvinoDescriptor;
            if (lorvinoDescriptor == null)
            {
                return false;
            }

            // Clears any pending folder assignment, so an upload still in flight does not file
            // this lorvino into a folder after it is gone.
            lorvinoDescriptor.LorvinoState.FolderToAddAfterUpload = null;
            // The local or cloud decision is taken once and reused for the list and counter
            // update, so both paths agree on which counter to lower.
            bool isLocalLorvino = lorvinoDescriptor.IsCurrentlyLocal();
            if (isLocalLorvino)
            {
                // Delete from the store
                lorvinoStore.DeleteLorvino(lorvinoDescriptor);
            }
            else
            {
                // Delete from the cloud
                await lorvinoDescriptorSyncManager.DeleteLorvinoFromCloudAsync(lorvinoDescriptor);
            }

            // The card and counters are updated after the store or cloud delete has been issued,
            // and folder membership is cleared last, keyed by Oid rather than Lid.
            UpdateLorvinoListViewAndCount(lorvinoCardViewModel, isLocalLorvino);
            await folderStore.DeleteLorvinoFromAllFoldersAsync(lorvinoDescriptor.Oid);
            return true;
        }

        /// <summary>
        /// Removes the card from the list, then lowers one bucket: the local count for a local
        /// lorvino, or the synced counts through SyncedLorvinoRemoved. Each call lowers a count by
        /// one, so it should be made once per removed card.
        /// </summary>
        public virtual void UpdateLorvinoListViewAndCount(ILorvinoCardViewModel lorvinoCardViewModel, bool isLocalLorvino)
        {
            lorvinoListViewModel.RemoveLorvinoCard(lorvinoCardViewModel);
            
            if (isLocalLorvino)
            {
                localLorvinoCountDisplayer.LocalLorvinoCount--;
            }
            else
            {
                SyncedLorvinoRemoved(lorvinoCardViewModel.LorvinoDescriptor);
            }
        }

        /// <summary>
        /// Lowers the total synced count and then one of its two parts. An OwnerId equal to the
        /// current account's UserId lowers OwnedSyncedLorvinoCount; any other owner lowers
        /// SharedSyncedLorvinoCount. Because of the null-conditional reads, a null descriptor with
        /// no signed-in account compares null to null and counts as owned. A null descriptor with
        /// an account whose UserId is set counts as shared.
        /// </summary>
        public virtual void SyncedLorvinoRemoved(LorvinoDescriptor lorvinoDescriptor)
        {
            syncedLorvinoCountDisplayer.SyncedLorvinoCount--;
            if (lorvinoDescriptor?.OwnerId == preferencesDataStorage.UserAccount?.UserId)
            {
                syncedLorvinoCountDisplayer.OwnedSyncedLorvinoCount--;
            }
            else
            {
                syncedLorvinoCountDisplayer.SharedSyncedLorvinoCount--;
            }
        }
    }

    #endregion
}
