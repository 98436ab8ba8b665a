/*
 * Packs legacy log messages into one legacy log entry, and unpacks such payloads. ProcessLog
 * stamps each message with the given Oid when it is valid, and with session, network, language, OS
 * and version values from the environment. It then serializes the whole array to JSON, compresses
 * it with zlib, Base64-encodes it and passes it to the logging manager. GetLogEntries reverses
 * those three steps.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using NorbeTia.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Common.Interfaces.Platform;
using Newtonsoft.Json;

namespace NorbeTia.Utils.Logging
{
    public class LegacyLogProcessor : ILegacyLogProcessor
    {
        private readonly ILegacyLoggingManager legacyLoggingManager;
        private readonly ILogObjectFactory logObjectFactory;
        private readonly ISerializationHelper serializationHelper;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly IEnvironmentInfoProvider environmentInfoProvider;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;

        public LegacyLogProcessor(ILegacyLoggingManager legacyLoggingManager, ILogObjectFactory logObjectFactory,
            ISerializationHelper serializationHelper, ICompressionLibrary compressionLibrary, IEnvironmentInfoProvider environmentInfoProvider, IConnectionHealthChecker connectionHealthChecker, IDiagnosticsLoggingHelper diagnosticsLoggingHelper)
        {
            this.legacyLoggingManager = legacyLoggingManager;
            this.logObjectFactory = logObjectFactory;
            this.serializationHelper = serializationHelper;
            this.compressionLibrary = compressionLibrary;
            this.environmentInfoProvider = environmentInfoProvider;
            this.connectionHealthChecker = connectionHealthChecker;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
        }

        public void ProcessLog(LegacySourceFieldValues source, Oid oid, LegacyLogMessageData[] logMessages)
        {
            foreach (var logMessage in logMessages)
            {
                // An invalid oid leaves each message's existing Oid as it was instead of
                // overwriting it.
                if (oid.IsValid())
                {
                    logMessage.Oid = oid;
                }

                AddDesktopSpecificFields(logMessage);
            }

            // All messages go into a single entry, and an empty array still produces an entry
            // holding a serialized empty array.
            var data = CreateLogData(logMessages);
            var logEntry = logObjectFactory.CreateLegacyLogEntry(source, data);
            legacyLoggingManager.Log(logEntry);
        }

        public LegacyLogMessageData[] GetLogEntries(string logDataBase64)
        {
            try
            {
                // The steps undo CreateLogData in reverse order: Base64 decoding, then zlib
                // decompression, then JSON deserialization.
                var logData = Convert.FromBase64String(logDataBase64);

                var logMessages = compressionLibrary.DecompressWithZlib(logData);
                return serializationHelper.Deserialize<LegacyLogMessageData[]>(logMessages);
            }
            catch (Exception e)
            {
                // Any failure, such as input that is not Base64 or data that is not
                // zlib-compressed, is logged and yields null, so callers must check for null
                // before iterating.
                diagnosticsLoggingHelper.LogException(e);
                return null;
            }
        }

        private string CreateLogData(LegacyLogMessageData[] logMessages)
        {
            var serializedLogs = serializationHelper.Serialize(logMessages);
            return compressionLibrary.CompressWithZlibAndConvertToBase64(serializedLogs);
        }

        public void AddDesktopSpecificFields(LegacyLogMessageData logMessage)
        {
            logMessage.DesktopAppSessionId = environmentInfoProvider.SessionId;
            // IsOnline is read at call time, so each message records the connection state at the
            // moment it was processed.
            logMessage.DesktopAppNetworkStatus = connectionHealthChecker.IsOnline.ToNetworkConnectionString();
            logMessage.DesktopAppLanguage = environmentInfoProvider.Language;
            logMessage.DesktopOS = environmentInfoProvider.OsVersion;
            logMessage.DesktopAppVersion = environmentInfoProvider.AppVersion;
        }
    }
}
