/*
 * Builds structured log entries for export flows. Each public method starts an entry through the
 * injected IStructuredLogging with an action, object and trigger value, attaches the Lorvino ids
 * and details from the descriptor, adds its own fields and then logs it. Process outcomes go
 * through one shared private method that also carries error text, exception data and 7-Zip
 * details. File-name and platform choices use a separate export-type mapping. The helper keeps no
 * state besides the logging service.
 */
using System;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class ExportLoggingHelper : IExportLoggingHelper
    {
        private readonly IStructuredLogging structuredLogging;

        public ExportLoggingHelper(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
        }

        /// <summary>
        /// Passes the caller's status through unchanged; no error message or exception is given to
        /// the shared method.
        /// </summary>
        public void LogExportProcess(ExportType type, StatusLogFieldValues statusValue, LorvinoDescriptor lorvinoDescriptor)
        {
            this.LogExportProcessBase(type, statusValue, lorvinoDescriptor);
        }

        /// <summary>
        /// The status is fixed to Failed. The message and the optional exception are handed to the
        /// shared process entry.
        /// </summary>
        public void LogExportProcessFailed(
            ExportType type,
            LorvinoDescriptor lorvinoDescriptor,
            string errorMessage,
            Exception ex = null)
        {
            this.LogExportProcessBase(type, StatusLogFieldValues.Failed, lorvinoDescriptor, errorMessage, ex);
        }

        /// <summary>
        /// Records the platform choice as a user action from the main app under the portable save
        /// object. The file-name entry, by contrast, is a dialog button event.
        /// </summary>
        public void LogExportPortablePlatformChoosen(PortableTargetType targetType, LorvinoDescriptor lorvinoDescriptor)
        {
            this.structuredLogging.Create(
                ActionLogFieldValues.UserAction,
                GetObjectValueForExportFileNameLogging(ExportType.Portable),
                TriggerLogFieldValues.MainApp)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .WithField("portable_platforms", GetPlatformString(targetType))
                .Log();
        }

        /// <summary>
        /// The full path goes into the filename field as passed. The object value comes from the
        /// file-name mapping, not the process mapping.
        /// </summary>
        public void LogExportFileNameChoosen(ExportType type, string exportedFileFullPath, LorvinoDescriptor lorvinoDescriptor)
        {
            this.structuredLogging.Create(
                ActionLogFieldValues.Dialog,
                GetObjectValueForExportFileNameLogging(type),
                TriggerLogFieldValues.Button)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .WithField("filename", exportedFileFullPath)
                .Log();
        }

        private void LogExportProcessBase(
            ExportType type, 
            StatusLogFieldValues statusValue,
            LorvinoDescriptor lorvinoDescriptor,
            string errorMessage = null,
            Exception ex = null)
        {
            // The 7-Zip exit code and message are read only when ex is an
            // AddFilesToArchiveException. For any other exception or a null ex, the as cast and ?.
            // give null for both fields.
            this.structuredLogging.Create(
                ActionLogFieldValues.Dialog,
                GetObjectValueForExportProcess(type),
                TriggerLogFieldValues.Button)
                .WithLorvinoIds(lorvinoDescriptor)
                .WithDetailedLorvinoInfo(lorvinoDescriptor)
                .WithConditionalStringField("errormessage", errorMessage)
                .WithExceptionInformationIfNotNull(ex)
                .WithConditionalIntField("seven_zip_exit_code", (ex as AddFilesToArchiveException)?.SevenZipExitCode)
                .WithConditionalStringField("seven_zip_error_message", (ex as AddFilesToArchiveException)?.Info)
                .LogWithStatus(statusValue);
        }

        /// <summary>
        /// Maps export types to the object value of process entries. Any type without a case here
        /// falls to Generic.
        /// </summary>
        private static ObjectLogFieldValues GetObjectValueForExportProcess(ExportType type)
        {
            switch (type)
            {
                case ExportType.Pez:
                    return ObjectLogFieldValues.Pez;

                case ExportType.Portable:
                    return ObjectLogFieldValues.Portable;

                case ExportType.Pbizw:
                    return ObjectLogFieldValues.Pbizw;

                default:
                    return ObjectLogFieldValues.Generic;
            }
        }

        /// <summary>
        /// Unlike the process mapping, Pbizw has no case here, so a Pbizw file-name entry logs
        /// under Generic.
        /// </summary>
        private static ObjectLogFieldValues GetObjectValueForExportFileNameLogging(ExportType type)
        {
            switch (type)
            {
                case ExportType.Pez:
                    return ObjectLogFieldValues.SavePez;

                case ExportType.Portable:
                    return ObjectLogFieldValues.SavePortable;

                default:
                    return ObjectLogFieldValues.Generic;
            }
        }

        /// <summary>
        /// Reads PortableTargetType as flags: Mac|Win gives "both", Win alone "windows", Mac alone
        /// "mac", and a value with neither flag an empty string. The combined check must come
        /// first, because a value with both flags would otherwise match the Win test and log as
        /// "windows".
        /// </summary>
        private static string GetPlatformString(PortableTargetType type)
        {
            return type.HasFlag(PortableTargetType.Mac) && type.HasFlag(PortableTargetType.Win)
                ? "both"
                : type.HasFlag(PortableTargetType.Win)
                    ? "windows"
                    : (type.HasFlag(PortableTargetType.Mac) ? "mac" : string.Empty);
        }
    }
}
