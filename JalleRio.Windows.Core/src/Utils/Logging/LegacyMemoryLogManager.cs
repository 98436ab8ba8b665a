/*
 * Drains log messages from the queue taken from the legacy memory target, turning each into an
 * entry that holds the raw text and its deserialized key-value map. Callers can put messages back
 * on the same queue. The part is MEF-shared, and the isProcessing flag makes a second enumeration,
 * started while one is running, yield nothing.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LegacyMemoryLogManager : ILegacyMemoryLogManager
    {
        private const string Separator = ", ";
        private readonly ISerializationHelper serializationHelper;
        private bool isProcessing;

        public LegacyMemoryLogManager(ILegacyLogMemoryTarget memoryTarget, ISerializationHelper serializationHelper)
        {
            this.serializationHelper = serializationHelper;
            this.LogMessageQueue = memoryTarget.LogMessageQueue;
        }

        public ConcurrentQueue<string> LogMessageQueue { get; private set; }

        /// <summary>
        /// Lazy iterator: nothing is dequeued until the caller enumerates. If enumeration stops
        /// early, isProcessing is reset when the enumerator is disposed.
        /// </summary>
        public IEnumerable<LegacyMemoryLogEntry> GetLogEntries()
        {
            if (this.isProcessing)
            {
                yield break;
            }

            this.isProcessing = true;
            try
            {
                // The count is read once, so messages added during enumeration, including
                // pushed-back ones, wait for the next call instead of being read again in the same
                // pass.
                var count = this.LogMessageQueue.Count;
                for (int i = 0; i < count; i++)
                {
                    string logMessage;
                    if (!this.LogMessageQueue.TryDequeue(out logMessage))
                    {
                        continue;
                    }

                    // Messages that are empty or fail to deserialize have already been dequeued
                    // here and are dropped, not requeued.
                    if (string.IsNullOrEmpty(logMessage))
                    {
                        continue;
                    }

                    var logData = this.serializationHelper.Deserialize<IDictionary<string, string>>(logMessage);
                    if (logData == null)
                    {
                        continue;
                    }

                    yield return new LegacyMemoryLogEntry
                    {
                        LogMessage = logMessage,
                        LogData = logData,
                    };
                }
            }
            finally
            {
                this.isProcessing = false;
            }
        }

        public void PushBackLogMessage(string logMessage)
        {
            this.LogMessageQueue.Enqueue(logMessage);
        }

        /// <summary>
        /// Re-enqueues the messages in the given order, behind anything already in the queue.
        /// </summary>
        public void PushBackLogMessages(IEnumerable<string> logMessages)
        {
            foreach (var message in logMessages)
            {
                this.PushBackLogMessage(message);
            }
        }
    }
}
