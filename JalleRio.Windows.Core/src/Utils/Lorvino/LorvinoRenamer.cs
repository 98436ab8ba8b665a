/*
 * Drives renaming a lorvino from the card list. StartLorvinoRename logs the context-menu click and
 * puts the card's view model into title edit mode. RenameLorvinoAsync later commits the title: it
 * ignores blank titles, checks the rename permission and logs how the edit was confirmed. It then
 * stamps the modification time, renames the remote copy or sets IsRenamed when offline, moves the
 * card to the front and saves the descriptor. Both methods look up view models by the descriptor's
 * Lid through the shared GetViewModel helper.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    #region LorvinoRenamer

    /// <summary>
    /// Exported under the string contract "ILorvinoRenamer", so imports must use that name.
    /// </summary>
    [Export("ILorvinoRenamer")]
    public class LorvinoRenamer : LoggingFunctionalityBase, ILorvinoRenamer
    {
        readonly ILorvinoDescriptorSyncManager                                                                             lorvinoDescriptorSyncManager;
        readonly IPermissionHandler                                                                                      permissionHandler;
        readonly IConnectionHealthChecker                                                                                connectionHealthChecker;
        readonly ILorvinoListViewModel                                                                                     lorvinoListViewModel;
        /// <summary>
        /// Resolves card view models by Lid; both the start of an edit and its commit go through
        /// it.
        /// </summary>
        readonly ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid>                                        lorvinoCardViewModelGetter;
        readonly ILorvinoStore                                                                                             lorvinoStore;
        readonly IStructuredLogging                                                                                      structuredLogging;

        public LorvinoRenamer(ILorvinoDescriptorSyncManager                                                           lorvinoDescriptorSyncManager,
                            IPermissionHandler                                                                    permissionHandler,
                            IConnectionHealthChecker                                                              connectionHealthChecker,
                            ILorvinoListViewModel                                                                   lorvinoListViewModel,
                            ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid> lorvinoCardViewModelGetter,
                            ILorvinoStore                                                                           lorvinoStore,
                            IStructuredLogging                                                                    structuredLogging)
            : base(structuredLogging)
        {
            this.lorvinoDescriptorSyncManager = lorvinoDescriptorSyncManager;
            this.permissionHandler          = permissionHandler;
            this.connectionHealthChecker    = connectionHealthChecker;
            this.lorvinoListViewModel         = lorvinoListViewModel;
            this.lorvinoCardViewModelGetter   = lorvinoCardViewModelGetter;
            this.lorvinoStore                 = lorvinoStore;
            this.structuredLogging          = structuredLogging;
        }

        /// <summary>
        /// Logs before switching to edit mode. The view model found for the Lid must implement
        /// IRenamableViewModel, since the explicit cast throws InvalidCastException otherwise. It
        /// must also not be null, because setting IsTitleEdit would then throw.
        /// </summary>
        public void StartLorvinoRename(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.Rename, lorvinoDescriptor);
            IRenamableViewModel viewModel = (IRenamableViewModel) GetViewModel(lorvinoDescriptor);
            viewModel.IsTitleEdit = true;
        }

        /// <summary>
        /// Logs a keyboard-triggered Cancel on the title item; it neither leaves edit mode nor
        /// changes the title.
        /// </summary>
        public void LogRenameClosedByPressingEscape(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.Create(ActionLogFieldValues.Cancel,
                                     ObjectLogFieldValues.ProjectTitleItem,
                                     TriggerLogFieldValues.Keyboard)
                             .WithLorvinoIds(lorvinoDescriptor)
                             .WithDetailedLorvinoInfo(lorvinoDescriptor)
                             .Log();
        }

        /// <summary>
        /// The Title checked here is the one that gets saved. A null, empty or whitespace-only
        /// title, such as "   ", returns before anything is logged or saved. Without permission
        /// only a Failed background entry is written, and the descriptor is neither stamped nor
        /// saved.
        /// </summary>
        public virtual async Task RenameLorvinoAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // Do not proceed if there is no title
            if (string.IsNullOrWhiteSpace(lorvinoDescriptor.Title))
            {
                return;
            }
            
            structuredLogging.LogLorvinoRenameBackgroundProcess(lorvinoDescriptor, StatusLogFieldValues.Started);
            // Fetched before the permission check because both the trigger field of the confirm
            // log and the list move need it.
            ILorvinoCardViewModel viewModel = GetViewModel(lorvinoDescriptor);

            if (permissionHandler.HasPermission(LorvinoFeatureName.Rename, lorvinoDescriptor))
            {
                // When the view model reports it was closed with Enter, the trigger is Keyboard;
                // any other way is logged as Mouse.
                structuredLogging.Create(ActionLogFieldValues.Confirm,
                                         ObjectLogFieldValues.ProjectTitleItem,
                                         viewModel.IsRenamedCloseByPressingEnter
                                             ? TriggerLogFieldValues.Keyboard
                                             : TriggerLogFieldValues.Mouse)
                                 .WithLorvinoIds(lorvinoDescriptor)
                                 .WithDetailedLorvinoInfo(lorvinoDescriptor)
                                 .Log();

                // Stamped before the remote rename and the save, so both see the new modification
                // time.
                lorvinoDescriptor.LastModifiedAt = DateTimeExtensions.NowBudapestLocalTime();
                RenameSyncedLorvino(lorvinoDescriptor);

                // Move lorvino card to the beginning to show the latest change
                lorvinoListViewModel.MoveToBeginning(viewModel);

                // Saved last, so the new timestamp and any IsRenamed flag set by
                // RenameSyncedLorvino are stored with the title.
                await lorvinoStore.SaveLorvinoDescriptorAsync(lorvinoDescriptor);
            }
            else
            {
                structuredLogging.LogLorvinoRenameBackgroundProcess(lorvinoDescriptor, StatusLogFieldValues.Failed);
            }
        }

        /// <summary>
        /// For a cloud lorvino the connection state decides the path. Online, it asks the sync
        /// manager to rename the remote copy. Offline, it only sets IsRenamed on the descriptor,
        /// which RenameLorvinoAsync then saves.
        /// </summary>
        public virtual void RenameSyncedLorvino(LorvinoDescriptor lorvinoDescriptor)
        {
            // Local lorvinos have nothing remote to rename, and the save in RenameLorvinoAsync
            // is enough for them.
            if (lorvinoDescriptor.IsCurrentlyLocal()) return;

            if (connectionHealthChecker.IsOnline)
            {
                lorvinoDescriptorSyncManager.RenameRemoteLorvinoAsync(lorvinoDescriptor);
            }
            else
            {
                lorvinoDescriptor.IsRenamed = true;
            }
        }

        /// <summary>
        /// Looks up the card view model by Lid and returns whatever the getter gives, including
        /// null.
        /// </summary>
        ILorvinoCardViewModel GetViewModel(LorvinoDescriptor lorvinoDescriptor)
        {
            return lorvinoCardViewModelGetter.GetViewModel(lorvinoDescriptor.Lid);
        }
    }

    #endregion
}
