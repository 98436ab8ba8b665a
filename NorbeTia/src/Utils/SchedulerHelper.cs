using System;
using System.ComponentModel.Composition;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Utils;

namespace NorbeTia.Utils
{
    /// <summary>
    /// The program's schedulers: the UI ones run on the application's dispatcher, timers and
    /// scheduled work on the thread pool. One instance serves the program; it is first resolved on
    /// the UI thread, during start-up, where it takes the UI task scheduler.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SchedulerHelper : ISchedulerHelper
    {
        public SchedulerHelper()
        {
            UIScheduler = new DispatcherScheduler(Application.Current.Dispatcher);
            UITaskScheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
        }

        public IScheduler UIScheduler { get; }

        public TaskScheduler UITaskScheduler { get; }

        public IScheduler TimerScheduler => Scheduler.Default;

        /// <summary>
        /// How long a progress display stays at least (chosen here, as the splash's own minimum).
        /// </summary>
        public TimeSpan MinimumLoadingTime => ApplicationInitializer.MinimumInitialTime;

        public TimeSpan TemporaryMessagesVisibleTime { get; } = TimeSpan.FromSeconds(3);

        public Task ScheduleTaskToRun(Action task) => Task.Run(task);

        public Task ScheduleTaskToRun(Func<Task> task) => Task.Run(task);

        public ITimeMeasure StartTimeMeasure() => new TimeMeasure(MinimumLoadingTime);

        public CancellationTokenSource CreateTimeoutTokenSource(TimeSpan timeout) => new CancellationTokenSource(timeout);
    }
}
