/*
 * NLog target that renders each event with its layout and stores the text in a thread-safe queue
 * that other code reads through LogMessageQueue.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using NLog;
using NLog.Targets;
using JalleRio.Windows.Core.Interfaces.Logging;

namespace JalleRio.Windows.Desktop.Utils.Logging
{
    public class QueueMemoryTarget : TargetWithLayout, IMemoryTarget
    {
        private const int MaxNumberOfEntires = 10000;

        public ConcurrentQueue<string> LogMessageQueue { get; private set; }

        public QueueMemoryTarget()
        {
            LogMessageQueue = new ConcurrentQueue<string>();
        }

        protected override void Write(LogEventInfo logEvent)
        {
            // The check runs before the enqueue and uses >, so the queue holds at most 10001
            // messages. Later events are dropped until it is drained.
            if (LogMessageQueue.Count > MaxNumberOfEntires)
            {
                return;
            }

            var message = Layout.Render(logEvent);
            LogMessageQueue.Enqueue(message);
        }
    }
}
