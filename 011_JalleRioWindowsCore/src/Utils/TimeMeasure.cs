using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Measures the time since it was created, leaving paused spans out, so that a step can be
    /// stretched to a minimum duration.
    /// </summary>
    public class TimeMeasure : ITimeMeasure
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly TimeSpan minimumLoadingTime;

        public TimeMeasure(TimeSpan minimumLoadingTime = default(TimeSpan))
        {
            this.minimumLoadingTime = minimumLoadingTime;
        }

        public void Pause() => stopwatch.Stop();

        public void Resume() => stopwatch.Start();

        public Task EnsureTimePassed(int milliseconds) => EnsureTimePassed(TimeSpan.FromMilliseconds(milliseconds));

        public Task EnsureTimePassed(TimeSpan timeSpan)
        {
            var remaining = timeSpan - stopwatch.Elapsed;
            return remaining > TimeSpan.Zero ? Task.Delay(remaining) : Task.CompletedTask;
        }

        public Task EnsureMinimumLoadingTimePassed() => EnsureTimePassed(minimumLoadingTime);

        public IObservable<long> NotifyWhenTimePassed(TimeSpan timeSpan) => Observable.Timer(DateTimeOffset.Now + timeSpan - stopwatch.Elapsed);

        public void Dispose() => stopwatch.Stop();
    }
}
