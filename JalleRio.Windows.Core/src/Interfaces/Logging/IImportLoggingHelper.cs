/*
 * Contract for logging each stage of an import, from the start and the file choice through a
 * conflict to success, failure or cancellation. Every method takes a processId string, and most
 * also say whether the import came from drag and drop.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// InheritedExport makes MEF export every implementing class under this interface, without an
    /// Export attribute on each class.
    /// </summary>
    [InheritedExport]
    public interface IImportLoggingHelper
    {
        void LogPezImportStarted(string processId);
        void LogPezImportStartedWithDragAndDrop(string processId, string fileFullPath);
        void LogPezImportCancelled(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor);

        void LogPezImportCancelledOpenExistingLorvinoInstead(string processId, bool isDragAndDrop,
            LorvinoDescriptor lorvinoDescriptorImport, LorvinoDescriptor lorvinoDescriptorOpen);

        void LogPezImportSucceeded(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor);

        void LogPezImportFailed(string processId, bool isDragAndDrop, LorvinoDescriptor lorvinoDescriptor,
            string errorMessage);

        void LogPezImportFileNameChoosen(string processId, string fileFullPath);
        void LogPezImportConflict(string processId, LorvinoDescriptor lorvinoDescriptor);
    }
}
