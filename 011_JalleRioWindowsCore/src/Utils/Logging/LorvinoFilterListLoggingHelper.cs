using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.ViewModels.Filter;

namespace JalleRio.Windows.Core.Utils.Logging
{
    /// <summary>
    /// Logs folder actions in the sidebar filter list. Every entry written here goes through Log,
    /// so it carries the Filterlist object and the NotApplicable trigger.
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
            // The entry built here is thrown away. Only the entry made in Log is sent, so the
            // trigger argument has no effect on the output.
            this.logObjectFactory.CreateLogEntry(ActionLogFieldValues.RenameFolderKeypress, ObjectLogFieldValues.Folder, trigger, null, null);
            ILogField newNameField = this.logObjectFactory.CreateLogField("new_name", newName);
            this.Log(ActionLogFieldValues.RenameFolderStart, newNameField);
        }

        public void LogUserCancelsRenamingFolder(LorvinoFilterViewModelFolder folder)
        {
            // This entry is not sent either. What gets recorded is the Create action together with
            // the folder fields.
            this.logObjectFactory.CreateLogEntry(ActionLogFieldValues.RenameFolderEnd, ObjectLogFieldValues.Folder, TriggerLogFieldValues.Escape, null, null);
            this.Log(ActionLogFieldValues.Create, this.CreateFolderFields(folder));
        }

        public void LogDeleteFolder(LorvinoFilterViewModelFolder folder)
        {
            this.Log(ActionLogFieldValues.Create, this.CreateFolderFields(folder));
        }

        public void LogCreateFolder()
        {
            this.Log(ActionLogFieldValues.SidebarCreateFolder);
        }

        /// <summary>
        /// folder and folder.Fid must not be null, because both are dereferenced here.
        /// </summary>
        private ILogField[] CreateFolderFields(LorvinoFilterViewModelFolder folder)
        {
            return new[]
            {
                this.logObjectFactory.CreateLogField("folder_uuid", folder.Fid.RemoteId),
                this.logObjectFactory.CreateLogField("name", folder.Name)
            };
        }

        /// <summary>
        /// The extra fields are handed to Info alongside the entry instead of being added to it.
        /// </summary>
        private void Log(ActionLogFieldValues actionLogFieldValues, params ILogField[] additionalFields)
        {
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(actionLogFieldValues, ObjectLogFieldValues.Filterlist, TriggerLogFieldValues.NotApplicable, null, null);
            this.loggingManager.Info(logEntry, additionalFields);
        }
    }
}
