/*
 * Declares the log calls for the export flow. Each call is tied to the LorvinoDescriptor being
 * exported, and all except the portable-platform call also take the ExportType.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface IExportLoggingHelper
    {
        void LogExportProcess(ExportType type, StatusLogFieldValues statusValue, LorvinoDescriptor lorvinoDescriptor);
        /// <summary>
        /// ex defaults to null, so a failure can be logged from the error message alone.
        /// </summary>
        void LogExportProcessFailed(ExportType type, LorvinoDescriptor lorvinoDescriptor, string errorMessage, System.Exception ex = null);
        void LogExportFileNameChoosen(ExportType type, string exportedFileFullPath, LorvinoDescriptor lorvinoDescriptor);
        void LogExportPortablePlatformChoosen(PortableTargetType targetType, LorvinoDescriptor lorvinoDescriptor);
    }
}
