/*
 * Uploads buffered log data through the logger service, both from log files and from three
 * in-memory queues (structured, glass-box and legacy). Start sets up a timer that runs the
 * archived-file pass at once and then every 15 seconds, while SendLogs runs the current-file pass
 * on demand. Both passes return early when offline and share one executor; a pass whose acquire
 * attempt fails sends nothing. Files are deleted only after their content is sent or handed back
 * to memory, and failed in-memory entries are pushed back to their queue for a later pass.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    /// <summary>
    /// Shared creation policy makes MEF give every importer the same instance, so the timer
    /// subscription and the executor belong to one object.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HsLoggerHandler : IHsLoggerHandler
    {
        /// <summary>
        /// Number of messages requested per batch from the structured and glass-box memory queues;
        /// file batches come as the file manager groups them.
        /// </summary>
        private const int BatchSize = 4;
        public static readonly TimeSpan LogRefreshInterval = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Subscription created by Start; disposing it in Stop ends the periodic passes.
        /// </summary>
        private IDisposable logTimer;

        private readonly IHsLoggerService hsLoggerService;
        private readonly ILogFileManager logFileManager;
        private readonly IStructuredMemoryLogManager structuredMemoryLogManager;
        private readonly IGlassBoxMemoryLogManager glassBoxMemoryLogManager;
        private readonly ILegacyMemoryLogManager legacyMemoryLogManager;
        private readonly ISerializationHelper serializationHelper;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly ISchedulerHelper schedulerHelper;
        /// <summary>
        /// Shared by both send passes; a pass that cannot acquire it returns without sending.
        /// </summary>
        private readonly ISingleExecutor logSendingExecutor;

        public HsLoggerHandler(IHsLoggerService hsLoggerService, ILogFileManager logFileManager, IStructuredMemoryLogManager structuredMemoryLogManager,
            IGlassBoxMemoryLogManager glassBoxMemoryLogManager, ILegacyMemoryLogManager legacyMemoryLogManager, ISerializationHelper serializationHelper,
            IConnectionHealthChecker connectionHealthChecker, ISchedulerHelper schedulerHelper, ISingleExecutor singleExecutor)
        {
            this.hsLoggerService = hsLoggerService;
            this.logFileManager = logFileManager;
            this.structuredMemoryLogManager = structuredMemoryLogManager;
            this.glassBoxMemoryLogManager = glassBoxMemoryLogManager;
            this.legacyMemoryLogManager = legacyMemoryLogManager;
            this.serializationHelper = serializationHelper;
            this.connectionHealthChecker = connectionHealthChecker;
            this.schedulerHelper = schedulerHelper;
            logSendingExecutor = singleExecutor;
        }

        public void Start()
        {
            // TimeSpan.Zero makes the first pass run immediately; each tick starts
            // SendArchivedLogs without awaiting it, so the tick does not wait for uploads to
            // finish.
            logTimer = Observable.Timer(TimeSpan.Zero, LogRefreshInterval, schedulerHelper.TimerScheduler).Subscribe(_ => SendArchivedLogs().Forget());
        }

        public void Stop()
        {
            // The null check covers Stop being called before Start.
            if (logTimer != null) logTimer.Dispose();
        }

        /// <summary>
        /// On-demand pass: current log files first, then the memory queues.
        /// </summary>
        public async Task SendLogs()
        {
            if (!connectionHealthChecker.IsOnline) return;
            // The acquire attempt is disposed when the block ends, including when a send throws.
            using (var attempt = logSendingExecutor.TryToAcquireAsDisposable())
            {
                if (!attempt.IsAcquired) return;

                //Sending stored log files
                await SendLogBatchesFromFile();

                //Sending in memory logs
                await SendLogBatchesFromMemory();
            }
        }

        /// <summary>
        /// Timer pass with the same guards as SendLogs, reading archived files instead of current
        /// ones.
        /// </summary>
        private async Task SendArchivedLogs()
        {
            if (!connectionHealthChecker.IsOnline) return;
            using (var attempt = logSendingExecutor.TryToAcquireAsDisposable())
            {
                if (!attempt.IsAcquired) return;

                //Sending archived log files
                await SendArchivedLogBatchesFromFile();

                //Sending archived in memory logs
                await SendLogBatchesFromMemory();
            }
        }

        private async Task SendLogBatchesFromMemory()
        {
            await SendLogJsonBatchesFromMemory(structuredMemoryLogManager, LogType.Structured);
            await SendLogJsonBatchesFromMemory(glassBoxMemoryLogManager, LogType.GlassBox);

            // Legacy entries are sent one at a time rather than in batches; a failed entry's
            // message goes back to the legacy queue.
            var logEntries = legacyMemoryLogManager.GetLogEntries();
            foreach (var logEntry in logEntries)
            {
                var ok = await hsLoggerService.SendLegacyLogAsync(logEntry.LogData);
                if (!ok) legacyMemoryLogManager.PushBackLogMessage(logEntry.LogMessage);
            }
        }

        private async Task SendLogJsonBatchesFromMemory(IMemoryLogManager memoryLogManager, LogType logType)
        {
            // Each batch carries both the payload to send and the messages it was built from, so a
            // failed send returns exactly those messages to the queue.
            var logEntries = memoryLogManager.GetLogBatches(BatchSize);
            foreach (var logEntry in logEntries)
            {
                var ok = await hsLoggerService.SendLogAsync(logEntry.Log, logType);
                if (!ok) memoryLogManager.PushBackLogMessages(logEntry.LogMessageBatch);
            }
        }

        private async Task SendArchivedLogBatchesFromFile()
        {
            await SendArchivedJsonLogBatchesFromFile(LogType.Structured);
            await SendArchivedJsonLogBatchesFromFile(LogType.GlassBox);

            var logEntries = logFileManager.GetArchivedLegacyLogEntries();
            await SendLegacyLogEntries(logEntries);
        }

        private async Task SendArchivedJsonLogBatchesFromFile(LogType logType)
        {
            var logEntries = logFileManager.GetArchivedLogBatches(logType);
            await SendLogBatches(logEntries, logType);
        }

        private async Task SendLogBatchesFromFile()
        {
            await SendJsonLogBatchesFromFile(LogType.Structured);
            await SendJsonLogBatchesFromFile(LogType.GlassBox);

            var logEntries = logFileManager.GetLegacyLogEntries();
            await SendLegacyLogEntries(logEntries);
        }

        private async Task SendJsonLogBatchesFromFile(LogType logType)
        {
            var logEntries = logFileManager.GetLogBatches(logType);
            await SendLogBatches(logEntries, logType);
        }

        private async Task SendLogBatches(System.Collections.Generic.IEnumerable<LogBatch> logBatches, LogType logtype)
        {
            foreach (var log in logBatches)
            {
                var ok = await hsLoggerService.SendLogAsync(log.JsonLogBatch, logtype);
                // A failed batch keeps its file, so the next pass reads it and tries again.
                if (ok) logFileManager.RemoveSentLogBatch(log.FileName);
            }
        }

        private async Task SendLegacyLogEntries(System.Collections.Generic.IEnumerable<LegacyLogEntry> logEntries)
        {
            var allLogFileNames = new System.Collections.Generic.List<string>();
            var failedLogs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

            foreach (var log in logEntries)
            {
                // Records each distinct file name once, so that every file seen is later either
                // removed or updated.
                if (!allLogFileNames.Contains(log.FileName)) allLogFileNames.Add(log.FileName);

                var sent = await hsLoggerService.SendLegacyLogAsync(log.LogData);
                if (!sent)
                {
                    // Groups failed messages by source file; e.g. two failures in a.log and one in
                    // b.log give {a.log: [m1, m2], b.log: [m3]}.
                    if (!failedLogs.TryGetValue(log.FileName, out var failedFileLogs))
                    {
                        failedFileLogs = new System.Collections.Generic.List<string>();
                        failedLogs[log.FileName] = failedFileLogs;
                    }

                    failedFileLogs.Add(log.LogMessage);
                }
            }

            // With no entries, both collections stay empty and no file is touched.
            await UpdateLegacyLog(allLogFileNames, failedLogs);
        }

        private async Task UpdateLegacyLog(System.Collections.Generic.List<string> allLogFileNames, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> failedLogs)
        {
            foreach (var fileName in failedLogs.Keys)
            {
                // Taking the name out here keeps the final cleanup loop from deleting a file that
                // still holds failed messages.
                allLogFileNames.Remove(fileName);
                var attempts = 0;
                var isRemoved = false;
                while (!isRemoved)
                {
                    // Passes the failed messages, joined by newlines, to the file manager for this
                    // file; a true result ends the loop through its condition.
                    isRemoved = await logFileManager.UpdateLegacyLog(fileName, string.Join(Environment.NewLine, failedLogs[fileName]));
                    if (!isRemoved) await Task.Delay(100);
                    // The counter reaches 6 after the sixth call; until then, a failed call is
                    // retried after the 100 ms pause.
                    if (++attempts <= 5) continue;
                    // After the sixth failed call, the failed messages move to the legacy memory
                    // queue and the file is removed, so they are retried from memory instead of
                    // from the file.
                    legacyMemoryLogManager.PushBackLogMessages(failedLogs[fileName].ToArray());
                    logFileManager.RemoveSentLogBatch(fileName);
                    break;
                }
            }

            // Only files whose entries were all sent remain in this list, and they are deleted.
            foreach (var fileName in allLogFileNames)
            {
                logFileManager.RemoveSentLogBatch(fileName);
            }
        }
    }
}
