/*
 * Handles the "add to folder" context-menu action for one item. It logs the click and shows a
 * dialog that returns which folders to add the item to and remove it from. It then applies those
 * changes through the folder store one folder at a time, writing a log entry for each folder
 * before its store call.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Exported under a string contract name, so importers must request it by that exact name.
    /// </summary>
    [Export("IFolderFunctionality")]
    public class FolderFunctionality : LoggingFunctionalityBase, IFolderFunctionality
    {
        private readonly IFolderStore folderStore;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly IStructuredLogging structuredLogging;

        public FolderFunctionality(IFolderStore folderStore, IDialogDisplayer dialogDisplayer, IStructuredLogging structuredLogging)
            : base(structuredLogging)
        {
            this.folderStore = folderStore;
            this.dialogDisplayer = dialogDisplayer;
            this.structuredLogging = structuredLogging;
        }

        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            structuredLogging.LogUserClicksOnContextMenu(LorvinoFeatureName.AddToFolder, lorvinoDescriptor);
        }

        public async Task AssignToFolderAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            // The click is logged before the dialog opens, so it is recorded whatever the dialog
            // returns.
            LogSelectedFromContextMenu(lorvinoDescriptor);

            var result = await dialogDisplayer.ShowAddLorvinoToFolderAsync(lorvinoDescriptor);
            // When no update is needed, neither folder list is read and nothing is changed or
            // logged.
            if (result.IsUpdateNeeded)
            {
                // Adds run before removals, and each store call is awaited before the next starts.
                // If a call throws, the remaining folders are skipped, but the log entry for the
                // failing folder has already been written.
                foreach (var fid in result.FolderIdsToAdd)
                {
                    LogFolderAction(ActionLogFieldValues.AddLorvinoToFolder, lorvinoDescriptor, fid);
                    await folderStore.AddLorvinoToFolderAsync(fid, lorvinoDescriptor.Oid);
                }

                foreach (var fid in result.FolderIdsToRemove)
                {
                    LogFolderAction(ActionLogFieldValues.RemoveLorvinoFromFolder, lorvinoDescriptor, fid);
                    await folderStore.RemoveLorvinoFromFolderAsync(fid, lorvinoDescriptor.Oid);
                }
            }
        }

        /// <summary>
        /// Writes one log entry per folder change on a folder object, triggered by a UI click. A
        /// null folder id is logged with the remote id "none".
        /// </summary>
        private void LogFolderAction(ActionLogFieldValues actionLogField, LorvinoDescriptor lorvinoDescriptor, Fid fid)
        {
            structuredLogging
                .Create(actionLogField, ObjectLogFieldValues.Folder, TriggerLogFieldValues.UIClick)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithField("folder_uuid", fid?.RemoteId ?? "none")
                .Log();
        }
    }
}
