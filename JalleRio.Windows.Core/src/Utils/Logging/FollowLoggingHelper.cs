/*
 * Logs follow and present actions on a presentation as Info entries with the LorvinoCore object.
 * Each entry carries two flag fields, is_editor and is_share_dialog, written as "1" or "0".
 * LogJoin and LogPresent build through the shared private LogInfo. LogSimpleJoin builds its own
 * entry from an Oid alone: it passes null for the Lid, fixes the trigger to Button and writes both
 * flags as "0".
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class FollowLoggingHelper : IFollowLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;

        private readonly ILoggingManager loggingManager;

        public FollowLoggingHelper(ILogObjectFactory logObjectFactory, ILoggingManager loggingManager)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
        }

        /// <summary>
        /// lorvinoDescriptor must not be null, because Lid and Oid are read from it without a
        /// check.
        /// </summary>
        private void LogInfo(LorvinoDescriptor lorvinoDescriptor, ActionLogFieldValues actionValue, ObjectLogFieldValues objectValue, TriggerLogFieldValues triggerValue, bool isEditor, bool isShare)
        {
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(actionValue, objectValue, triggerValue, lorvinoDescriptor.Lid, lorvinoDescriptor.Oid);
            logEntry.AddField(this.logObjectFactory.CreateLogField("is_editor", isEditor ? "1" : "0"));
            logEntry.AddField(this.logObjectFactory.CreateLogField("is_share_dialog", isShare ? "1" : "0"));
            this.loggingManager.Info(logEntry);
        }

        public void LogJoin(LorvinoDescriptor lorvinoDescriptor, bool isJoinButton)
        {
            // A join always logs both flags as "0". The trigger is Button when isJoinButton is
            // true and Shortcut otherwise.
            this.LogInfo(lorvinoDescriptor, ActionLogFieldValues.Follow, ObjectLogFieldValues.LorvinoCore, isJoinButton ? TriggerLogFieldValues.Button : TriggerLogFieldValues.Shortcut, false, false);
        }

        public void LogSimpleJoin(Oid oid)
        {
            // This is written out instead of calling LogInfo because only an Oid is at hand. Its
            // fields match those of LogJoin with isJoinButton true, except that the Lid is null.
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(ActionLogFieldValues.Follow, ObjectLogFieldValues.LorvinoCore, TriggerLogFieldValues.Button, null, oid);
            logEntry.AddField(this.logObjectFactory.CreateLogField("is_editor", "0"));
            logEntry.AddField(this.logObjectFactory.CreateLogField("is_share_dialog", "0"));
            this.loggingManager.Info(logEntry);
        }

        public void LogPresent(LorvinoDescriptor lorvinoDescriptor, bool isEditor, bool isShare)
        {
            // Present always uses the Contextmenu trigger and passes the caller's two flags
            // straight through.
            this.LogInfo(lorvinoDescriptor, ActionLogFieldValues.Present, ObjectLogFieldValues.LorvinoCore, TriggerLogFieldValues.Contextmenu, isEditor, isShare);
        }
    }
}
