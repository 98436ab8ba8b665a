/*
 * Records that a presentation was added to or removed from a folder, as Info log entries. Both
 * public methods pass into one private builder that differs only by action. The builder fixes the
 * object to Sidebar and the trigger to NotApplicable, and takes the Lid and Oid from the
 * descriptor. It then adds a folder_uuid field and hands the finished entry to the logging
 * manager.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class FolderLoggingHelper : IFolderLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;

        private readonly ILoggingManager loggingManager;

        private readonly ILorvinoLogInfoHelper lorvinoLogInfoHelper;

        public FolderLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager, ILorvinoLogInfoHelper lorvinoLogInfoHelper)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.lorvinoLogInfoHelper = lorvinoLogInfoHelper;
        }

        public void LogAddToFolder(LorvinoDescriptor lorvinoDescriptor, Fid fid)
        {
            this.LogFolderAction(ActionLogFieldValues.AddToFolder, lorvinoDescriptor, fid);
        }

        public void LogRemoveFromFolder(LorvinoDescriptor lorvinoDescriptor, Fid fid)
        {
            this.LogFolderAction(ActionLogFieldValues.RemoveFromFolder, lorvinoDescriptor, fid);
        }

        /// <summary>
        /// lorvinoDescriptor must be non-null. A null fid, or a fid whose RemoteId is null, is
        /// logged as folder_uuid "none", so the field is always present.
        /// </summary>
        private void LogFolderAction(ActionLogFieldValues action, LorvinoDescriptor lorvinoDescriptor, Fid fid)
        {
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(action, ObjectLogFieldValues.Sidebar, TriggerLogFieldValues.NotApplicable, lorvinoDescriptor.Lid, lorvinoDescriptor.Oid);
            // Example: a fid whose RemoteId is "abc" logs folder_uuid=abc. A fid object with a
            // null RemoteId gives the same field as no fid at all.
            logEntry.AddField(this.logObjectFactory.CreateLogField("folder_uuid", fid?.RemoteId ?? "none"));
            // The field is added before Info is called, so the entry the manager receives already
            // holds it.
            this.loggingManager.Info(logEntry);
        }
    }
}
