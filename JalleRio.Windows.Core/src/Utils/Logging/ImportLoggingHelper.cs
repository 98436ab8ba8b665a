/*
 * Logs each stage of importing a presentation file: start, choice of file, conflict, cancel,
 * success and failure. Every entry gets a processId field, which links the entries of one import
 * when callers pass the same id throughout. Start, cancel, success and failure entries share the
 * ImportChoose action and Filechooser object and carry a status field. Their trigger is Drop for
 * drag-and-drop imports and NotApplicable otherwise. A cancel can be followed by an Open entry for
 * an existing presentation. Failures go to the Error level and all other entries to Info.
 */
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Logging.Utils;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class ImportLoggingHelper : IImportLoggingHelper
    {
        private readonly ILogObjectFactory logObjectFactory;

        private readonly ILoggingManager loggingManager;

        private readonly ILorvinoLogInfoHelper lorvinoLogInfoHelper;

        public ImportLoggingHelper(
            ILogObjectFactory logObjectFactory,
            ILoggingManager loggingManager,
            ILorvinoLogInfoHelper lorvinoLogInfoHelper)
        {
            this.logObjectFactory = logObjectFactory;
            this.loggingManager = loggingManager;
            this.lorvinoLogInfoHelper = lorvinoLogInfoHelper;
        }

        public void LogPezImportStarted(string processId)
        {
            // A null file path is what marks a start without drag and drop. LogStarted then uses
            // the NotApplicable trigger and adds no filename field.
            LogStarted(processId, null);
        }

        public void LogPezImportStartedWithDragAndDrop(string processId, string filePath)
        {
            // A non-null path gives the Drop trigger and a filename field. Passing null here would
            // log exactly what LogPezImportStarted logs.
            LogStarted(processId, filePath);
        }

        public void LogPezImportCancelled(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor)
        {
            // A null descriptor is accepted here. The entry is then logged without a Lid or Oid.
            var logEntry = this.CreateLogEntry(processId, StatusLogFieldValues.Cancelled, isDragAndDrop, lorvinoDescriptor);
            loggingManager.Info(logEntry);
        }

        /// <summary>
        /// This logs two entries in order: first the cancellation of the import, then an Open of
        /// the presentation that already exists. lorvinoDescriptorOpen must be non-null.
        /// </summary>
        public void LogPezImportCancelledOpenExistingLorvinoInstead(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptorImport, LorvinoDescriptor lorvinoDescriptorOpen)
        {
            LogPezImportCancelled(processId, isDragAndDrop, lorvinoDescriptorImport);

            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.Open,
                ObjectLogFieldValues.PrezioPen,
                TriggerLogFieldValues.NotApplicable,
                lorvinoDescriptorOpen.Lid,
                lorvinoDescriptorOpen.Oid);
            logEntry.AddProcessId(processId, this.logObjectFactory);
            // The Open entry also gets the presentation details from the info helper, which the
            // cancel entry written just before does not.
            this.lorvinoLogInfoHelper.AddLorvinoInfoToLogEntry(logEntry, lorvinoDescriptorOpen);
            loggingManager.Info(logEntry);
        }

        public void LogPezImportSucceeded(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor)
        {
            var logEntry = this.CreateLogEntry(processId, StatusLogFieldValues.Successful, isDragAndDrop, lorvinoDescriptor);
            loggingManager.Info(logEntry);
        }

        public void LogPezImportFailed(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor, string errorMessage)
        {
            var logEntry = this.CreateLogEntry(processId, StatusLogFieldValues.Failed, isDragAndDrop, lorvinoDescriptor);
            logEntry.AddField(this.logObjectFactory.CreateLogField("errormessage", errorMessage));
            // The message goes in its own errormessage field. This is the only method in the class
            // that logs at Error level.
            loggingManager.Error(logEntry);
        }

        public void LogPezImportFileNameChoosen(string processId, string fileFullPath)
        {
            // This entry has no Lid, Oid or status field. It is told apart from the start entry by
            // the missing Started status and the filename field.
            ILogEntry logEntry = this.logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.ImportChoose,
                ObjectLogFieldValues.Filechooser,
                TriggerLogFieldValues.NotApplicable,
                null,
                null);
            logEntry.AddField(this.logObjectFactory.CreateLogField("filename", fileFullPath));
            logEntry.AddProcessId(processId, this.logObjectFactory);
            loggingManager.Info(logEntry);
        }

        /// <summary>
        /// lorvinoDescriptor must be non-null here, unlike in CreateLogEntry, which accepts null.
        /// </summary>
        public void LogPezImportConflict(string processId, LorvinoDescriptor lorvinoDescriptor)
        {
            var logEntry = this.logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.ImportConflict,
                ObjectLogFieldValues.Dialog,
                TriggerLogFieldValues.Open,
                lorvinoDescriptor.Lid,
                lorvinoDescriptor.Oid);
            logEntry.AddProcessId(processId, this.logObjectFactory);
            // As with the Open entry, presentation details are added here on top of the Lid and
            // Oid.
            lorvinoLogInfoHelper.AddLorvinoInfoToLogEntry(logEntry, lorvinoDescriptor);
            loggingManager.Info(logEntry);
        }

        private void LogStarted(string processId, string filePath)
        {
            // Example: filePath "x.pez" yields the Drop trigger and a filename field of x.pez. A
            // null filePath yields NotApplicable and no filename field.
            var trigger = filePath == null ? TriggerLogFieldValues.NotApplicable : TriggerLogFieldValues.Drop;
            var logEntry = this.logObjectFactory.CreateLogEntry(
                ActionLogFieldValues.ImportChoose,
                ObjectLogFieldValues.Filechooser,
                trigger,
                null,
                null);
            logEntry.AddProcessId(processId, this.logObjectFactory);
            logEntry.AddStatus(StatusLogFieldValues.Started, this.logObjectFactory);
            if (filePath != null)
            {
                logEntry.AddField(this.logObjectFactory.CreateLogField("filename", filePath));
            }
            loggingManager.Info(logEntry);
        }

        private ILogEntry CreateLogEntry(string processId, StatusLogFieldValues statusValue, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor)
        {
            var trigger = isDragAndDrop ? TriggerLogFieldValues.Drop : TriggerLogFieldValues.NotApplicable;
            ILogEntry logEntry;
            // The null check lets cancel, success and failure be logged even when no presentation
            // is known. The branches differ only in the Lid and Oid they pass.
            if (lorvinoDescriptor == null)
            {
                logEntry = this.logObjectFactory.CreateLogEntry(
                    ActionLogFieldValues.ImportChoose,
                    ObjectLogFieldValues.Filechooser,
                    trigger,
                    null,
                    null);
            }
            else
            {
                logEntry = this.logObjectFactory.CreateLogEntry(
                    ActionLogFieldValues.ImportChoose,
                    ObjectLogFieldValues.Filechooser,
                    trigger,
                    lorvinoDescriptor.Lid,
                    lorvinoDescriptor.Oid);
            }

            // The processId and status are added in both branches. Callers such as
            // LogPezImportFailed append their own fields after these before sending.
            logEntry.AddProcessId(processId, this.logObjectFactory);
            logEntry.AddStatus(statusValue, this.logObjectFactory);
            return logEntry;
        }
    }
}
