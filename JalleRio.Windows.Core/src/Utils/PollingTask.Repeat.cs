/*
 * Runs the abstract PollingAsync again and again on a scheduled task. Start launches a loop that
 * polls at once, then waits for the interval to pass, an immediate-run request or a stop request.
 * Stop signals the loop, awaits its end and clears it so Start can launch a new one.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Threading;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Utils
{
    public abstract partial class PollingTask : IPollingTask
    {
        protected PollingTask(ISchedulerHelper schedulerHelper)
        {
            this.schedulerHelper = schedulerHelper;
            stopRequested = new ManualResetEvent(initialState: false);
            performTaskImmediately = new AutoResetEvent(initialState: false);
        }
        /// <summary>
        /// WaitOne with a zero timeout only tests the manual-reset event, without blocking or
        /// resetting it, so this stays true until Start resets it.
        /// </summary>
        public virtual bool IsStopRequested => stopRequested.WaitOne(millisecondsTimeout: 0);

        public void Start(int pollingIntervalMilliseconds)
        {
            PollingIntervalMilliseconds = pollingIntervalMilliseconds;

            if (taskPoll != null)
            {
                // A second Start while running schedules no new loop. It wakes the current wait so
                // a poll runs now, and later waits use the new interval.
                performTaskImmediately.Set();
                return;
            }

            stopRequested.Reset();

            BeforeStart();
            taskPoll = schedulerHelper.ScheduleTaskToRun(Polling);
        }

        public virtual void BeforeStart() { }

        public async Task Stop()
        {
            if (taskPoll != null)
            {
                stopRequested.Set();
                BeforeStop();
                try
                {
                    await taskPoll;
                }
                finally
                {
                    taskPoll = null;
                }
            }
        }

        public virtual void BeforeStop() { }

        /// <summary>
        /// WaitAny returns 0 only for stopRequested, which ends the loop. Index 1 or a timeout
        /// loops again, and if both events are set the lower index wins, so stop wins.
        /// </summary>
        public async Task Polling()
        {
            do
            {
                try
                {
                    await PollingAsync();
                }
                catch (Exception)
                {
                    // A failed poll does not end the loop; the next interval polls again.
                }
            }
            while (WaitHandle.WaitAny(new WaitHandle[] { stopRequested, performTaskImmediately }, PollingIntervalMilliseconds) != 0);
        }
    }
}
