/*
 * Sends folder events from the filter list to the logging manager at Info level: create, start of
 * renaming, rename, cancelled rename and delete. Extra fields are passed next to the entry in the
 * Info call rather than added to it. Most events go through the private Log. The rename and
 * cancelled-rename events build their own entries with the Folder object and their own trigger.
 * The folder fields are the folder's remote id and its name, both read from the view model.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.ViewModels.Filter;

namespace JalleRio.Windows.Core.Utils.Logging
{
    /// <summary>
    /// Logs folder actions in the sidebar filter list. Entries written through Log carry the
    /// Filterlist object and the NotApplicable trigger.
    /// </summary>
    public class LorvinoFilterListLoggingHelper : ILorvinoFilterListLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;

        private readonly ILoggingManager loggingManager;

        public LorvinoFilterListLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        public void LogStartRenamingFolder(LorvinoFilterViewModelFolder folder)
        {
            this.Log(ActionLogFieldValues.RenameFolderStart);
        }

        public void LogRenameFolder(TriggerLogFieldValues trigger, LorvinoFilterViewModelFolder folder, string newName)
        {
            // The entry built here is sent directly, so it carries the Folder object and the given trigger.
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(ActionLogFieldValues.RenameFolderKeypress, ObjectLogFieldValues.Folder, trigger, null, null);
            ILogField newNameField = this.logObjectFactory.CreateLogField("new_name", newName);
            // Only the new name travels as an extra field. The folder's id and old name are not
            // sent with this event.
            this.loggingManager.Info(logEntry, new[] { newNameField });
        }

        public void LogUserCancelsRenamingFolder(LorvinoFilterViewModelFolder folder)
        {
            // This entry is sent directly, together with the folder fields.
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(ActionLogFieldValues.RenameFolderEnd, ObjectLogFieldValues.Folder, TriggerLogFieldValues.Escape, null, null);
            // Escape is the fixed trigger for a cancelled rename. The cancel entry carries the
            // same id and name fields as a delete.
            this.loggingManager.Info(logEntry, this.CreateFolderFields(folder));
        }

        public void LogDeleteFolder(LorvinoFilterViewModelFolder folder)
        {
            // Delete passes the folder's id and name as extra fields. Create and start of renaming
            // pass none, so Log receives an empty params array.
            this.Log(ActionLogFieldValues.Delete, this.CreateFolderFields(folder));
        }

        public void LogCreateFolder()
        {
            this.Log(ActionLogFieldValues.SidebarCreateFolder);
        }

        /// <summary>
        /// The folder and its Fid must be non-null, because both are dereferenced. A null RemoteId
        /// or Name is handed to CreateLogField unchanged.
        /// </summary>
        private ILogField[] CreateFolderFields(LorvinoFilterViewModelFolder folder)
        {
            return new[]
            {
                this.logObjectFactory.CreateLogField("folder_uuid", folder.Fid.RemoteId),
                this.logObjectFactory.CreateLogField("name", folder.Name)
            };
        }

        private void Log(ActionLogFieldValues actionLogFieldValues, params ILogField[] additionalFields)
        {
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(actionLogFieldValues, ObjectLogFieldValues.Filterlist, TriggerLogFieldValues.NotApplicable, null, null);
            this.loggingManager.Info(logEntry, additionalFields);
        }
    }
}
