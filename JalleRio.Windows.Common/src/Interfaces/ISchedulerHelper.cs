/*
 * MEF-exported contract for scheduling and timing services. It provides UI and timer schedulers,
 * fixed UI durations, running actions or async functions as Tasks, starting an ITimeMeasure, and
 * creating timeout CancellationTokenSources.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
    public interface ISchedulerHelper
    {
        /// <summary>
        /// The UI scheduler is exposed twice: as an Rx IScheduler for observables and as a TPL
        /// TaskScheduler for Tasks.
        /// </summary>
        IScheduler UIScheduler { get; }

        TaskScheduler UITaskScheduler { get; }

        IScheduler TimerScheduler { get; }

        TimeSpan MinimumLoadingTime { get; }

        TimeSpan TemporaryMessagesVisibleTime { get; }

        Task ScheduleTaskToRun(Action task);

        Task ScheduleTaskToRun(Func<Task> task);

        ITimeMeasure StartTimeMeasure();

        /// <summary>
        /// CancellationTokenSource is IDisposable, so the caller receives a disposable resource
        /// along with the token.
        /// </summary>
        CancellationTokenSource CreateTimeoutTokenSource(TimeSpan timeout);
    }
}
