/*
 * A stopwatch starts at construction, and Pause and Resume stop and restart it so paused spans are
 * not counted. Each wait is the requested span minus the elapsed time, handed out either as a
 * delay task or as a one-shot Rx timer.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;

namespace NorbeTia.Utils
{
    /// <summary>
    /// Measures the time since it was created, leaving paused spans out, so a step can be held
    /// back until a minimum time has passed.
    /// </summary>
    public class TimeMeasure : ITimeMeasure
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly TimeSpan minimumLoadingTime;

        public TimeMeasure() : this(TimeSpan.Zero)
        {
        }

        public TimeMeasure(TimeSpan minimumLoadingTime)
        {
            this.minimumLoadingTime = minimumLoadingTime;
        }

        public void Pause() => stopwatch.Stop();

        public void Resume() => stopwatch.Start();

        public Task EnsureTimePassed(int milliseconds) => EnsureTimePassed(TimeSpan.FromMilliseconds(milliseconds));

        public Task EnsureTimePassed(TimeSpan timeSpan)
        {
            var remaining = timeSpan - stopwatch.Elapsed;
            // For example, 2 s asked after 0.5 s elapsed waits 1.5 s; a zero or negative remainder
            // gives a completed task instead, since Task.Delay rejects negative spans.
            return remaining > TimeSpan.Zero ? Task.Delay(remaining) : Task.FromResult(0);
        }

        public Task EnsureMinimumLoadingTimePassed() => EnsureTimePassed(minimumLoadingTime);

        public IObservable<long> NotifyWhenTimePassed(TimeSpan timeSpan)
        {
            var remaining = timeSpan - stopwatch.Elapsed;
            // The wait is clamped to zero, so a span that has already elapsed fires at once.
            return Observable.Timer(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero);
        }

        public void Dispose() => stopwatch.Stop();
    }
}
