/*
 * Decodes base64 log data into legacy log messages, and processes such messages for a source and
 * an Oid.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace NorbeTia.Interfaces
{
    public interface ILegacyLogProcessor
    {
        void ProcessLog(LegacySourceFieldValues source, Oid oid, LegacyLogMessageData[] logMessages);

        LegacyLogMessageData[] GetLogEntries(string logDataBase64);
    }
}
