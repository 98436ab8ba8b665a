using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LogFileManager : ILogFileManager
    {
        /// <summary>
        /// 512,000 bytes.
        /// </summary>
        private const int MaxLogSizeToSend = 512 * 1000;

        private readonly INLogLogger logger;
        private readonly IFileManager fileManager;
        private readonly ISerializationHelper serializationHelper;

        public LogFileManager(INLogLogger logger, IFileManager fileManager, ISerializationHelper serializationHelper)
        {
            this.logger = logger;
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;
        }

        /// <summary>
        /// Gets a list of the log files that have been archived by NLog (they are created once the log file has reached
        /// a certain size or after a certain amount of time.
        /// </summary>
        /// <param name="logType"></param>
        /// <returns>The list of archived log batches</returns>
        public IEnumerable<LogBatch> GetArchivedLogBatches(LogType logType)
        {
            // The switch must come first, so the archive pattern names the pair that was just
            // deactivated and no longer being written.
            logger.SwitchBetweenFileTarget(logType);
            var filesToRead = fileManager.GetFiles(logger.GetUserLogPath(logType), logger.GetArchivedLogFileFormat(logType));
            return ProcessLogFiles(filesToRead);
        }

        /// <summary>
        /// When an application crashes and logs are not archived as they do not hit the threhsold
        /// we will use this method as a second pass so that we get all their logs, even on the unarchived log file
        /// </summary>
        /// <param name="logType"></param>
        /// <returns></returns>
        public IEnumerable<LogBatch> GetLogBatches(
            LogType logType)
        {
            // Matches the active file as well, so this pass can read a file that is still being
            // written.
            var filesToRead = fileManager.GetFiles(logger.GetUserLogPath(logType), logger.LogFileFormat);
            return ProcessLogFiles(filesToRead);
        }

        public void RemoveSentLogBatch(string fileName)
        {
            fileManager.DeleteFile(fileName);
        }

        /// <summary>
        /// Deferred iterator: files are read only as the result is enumerated. Unreadable files,
        /// where ReadTextFileAllLines returns null, are skipped.
        /// </summary>
        public virtual IEnumerable<LogBatch> ProcessLogFiles(IEnumerable<string> fileNames)
        {
            foreach (var filePath in fileNames)
            {
                var lines = fileManager.ReadTextFileAllLines(filePath);
                if (lines != null)
                {
                    yield return new LogBatch
                    {
                        FileName = filePath,
                        JsonLogBatch = string.Format("[ {0} ]", string.Join(",", lines))
                    };
                }
            }
        }

        public IEnumerable<LegacyLogEntry> GetLegacyLogEntries()
        {
            var filesToRead = fileManager.GetFiles(logger.GetUserLogPath(LogType.Legacy), logger.LogFileFormat);
            return ProcessLegacyLogFiles(filesToRead);
        }

        public IEnumerable<LegacyLogEntry> GetArchivedLegacyLogEntries()
        {
            logger.SwitchBetweenFileTarget(LogType.Legacy);
            var filesToRead = fileManager.GetFiles(logger.GetUserLogPath(LogType.Legacy),
                logger.GetArchivedLogFileFormat(LogType.Legacy));

            return ProcessLegacyLogFiles(filesToRead);
        }

        public async Task<bool> UpdateLegacyLog(string fileName, string failedLogs)
        {
            return await fileManager.WriteTextFileAsync(fileName, failedLogs);
        }

        private IEnumerable<LegacyLogEntry> ProcessLegacyLogFiles(IEnumerable<string> fileNames)
        {
            foreach (var fileName in fileNames)
            {
                var lines = fileManager.ReadTextFileAllLines(fileName);
                if (lines == null)
                {
                    // Unlike ProcessLogFiles, an unreadable file ends the whole enumeration, so
                    // later files are not read.
                    break;
                }

                foreach (var line in lines)
                {
                    // Lines that deserialize to null are left out, while the entries from the rest
                    // of the file are still returned.
                    var logData = serializationHelper.Deserialize<IDictionary<string, string>>(line);
                    if (logData != null)
                    {
                        yield return new LegacyLogEntry()
                        {
                            FileName = fileName,
                            LogData = logData,
                            LogMessage = line
                        };
                    }
                }
            }
        }
    }
}
