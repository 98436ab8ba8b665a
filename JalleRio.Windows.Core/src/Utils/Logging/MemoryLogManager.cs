/*
 * Reads log messages from a concurrent queue taken from the memory target in batches, and joins
 * each batch into one bracketed, comma-separated string; for example, messages a, b and c give "[
 * a, b, c ]". Messages can be put back on the queue afterwards. The two subclasses only bind the
 * manager to a different memory target interface and mark it as a shared MEF part; the base class
 * itself carries no creation policy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Models.Logging;

namespace JalleRio.Windows.Core.Utils.Logging
{
    public class MemoryLogManager : IMemoryLogManager
    {
        private bool isProcessing;

        public MemoryLogManager(IMemoryTarget memoryTarget)
        {
            this.LogMessageQueue = memoryTarget.LogMessageQueue;
        }

        public ConcurrentQueue<string> LogMessageQueue { get; private set; }

        /// <summary>
        /// Lazy iterator guarded by isProcessing, as in the legacy manager: the flag is cleared
        /// when enumeration completes or the enumerator is disposed early.
        /// </summary>
        public IEnumerable<MemoryLogBatch> GetLogBatches(int batchSize)
        {
            if (this.isProcessing)
            {
                yield break;
            }

            this.isProcessing = true;
            try
            {
                var logMessagesBatch = new List<string>();
                // With count 7 and batchSize 3, the loop reads batches of 3, 3 and 1. Messages
                // enqueued after this snapshot wait for the next call, and an empty queue yields
                // no batches.
                var count = this.LogMessageQueue.Count;

                for (int i = 0; i < count; i += batchSize)
                {
                    var nextBatchSize = Math.Min(batchSize, count - i);
                    this.GetLogMessageBatch(nextBatchSize, logMessagesBatch);

                    var joinedString = this.JoinLogMessages(logMessagesBatch);
                    // A batch whose messages are all null or empty joins to an empty string and is
                    // skipped. Its dequeued messages are not requeued.
                    if (string.IsNullOrEmpty(joinedString))
                    {
                        continue;
                    }

                    yield return new MemoryLogBatch
                    {
                        Log = "[ " + joinedString + " ]",
                        LogMessageBatch = logMessagesBatch,
                    };
                }
            }
            finally
            {
                this.isProcessing = false;
            }
        }

        public void PushBackLogMessages(List<string> logMessages)
        {
            foreach (var message in logMessages)
            {
                this.LogMessageQueue.Enqueue(message);
            }
        }

        private string JoinLogMessages(List<string> logMessages)
        {
            var stringBuilder = new StringBuilder();

            foreach (var logMessage in logMessages)
            {
                if (string.IsNullOrEmpty(logMessage))
                {
                    continue;
                }

                // A separator is added only once something has been written, so empty messages
                // never leave a leading or doubled comma.
                if (stringBuilder.Length != 0)
                {
                    stringBuilder.Append(", ");
                }

                stringBuilder.Append(logMessage);
            }

            return stringBuilder.ToString();
        }

        private void GetLogMessageBatch(
            int nextBatchSize,
            List<string> logMessagesBatch)
        {
            logMessagesBatch.Clear();

            string logMessage = null;

            for (int j = 0; j < nextBatchSize; j++)
            {
                // Stops early if the queue runs dry, so a batch can be shorter than nextBatchSize.
                if (!this.LogMessageQueue.TryDequeue(out logMessage))
                {
                    break;
                }

                logMessagesBatch.Add(logMessage);
            }
        }
    }

    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StructuredMemoryLogManager : MemoryLogManager, IStructuredMemoryLogManager
    {
        public StructuredMemoryLogManager(IStructuredMemoryTarget memoryTarget)
            : base(memoryTarget)
        {
        }
    }

    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GlassBoxMemoryLogManager : MemoryLogManager, IGlassBoxMemoryLogManager
    {
        public GlassBoxMemoryLogManager(IGlassBoxMemoryTarget memoryTarget)
            : base(memoryTarget)
        {
        }
    }
}
