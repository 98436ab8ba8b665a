/*
 * Reads log batches and legacy entries, both current and archived, which are identified by file
 * name. A sent batch is removed by its file name.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    [InheritedExport]
    public interface ILogFileManager
    {
        IEnumerable<LogBatch> GetLogBatches(LogType logType);
        IEnumerable<LogBatch> GetArchivedLogBatches(LogType logType);
        void RemoveSentLogBatch(string fileName);

        IEnumerable<LegacyLogEntry> GetLegacyLogEntries();
        IEnumerable<LegacyLogEntry> GetArchivedLegacyLogEntries();
        /// <summary>
        /// Returns a bool task that reports the outcome of updating the legacy log named fileName
        /// with failedLogs.
        /// </summary>
        Task<bool> UpdateLegacyLog(string fileName, string failedLogs);
    }
}
