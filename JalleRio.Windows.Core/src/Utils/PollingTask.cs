/*
 * Runs an abstract polling step on a background task that waits between polls. Start launches the
 * loop once; calling it again while the loop runs changes the interval and wakes the loop for an
 * immediate poll. Stop signals the loop and awaits it. A poll that is already running finishes
 * before the loop sees the stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Threading;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Task with exclusive thread that polls regularly. 
    /// To use, extend this class and add your functionality to the PollingAsync method!
    /// To start/stop the polling, use the Start and Stop methods.
    /// </summary>
    public abstract partial class PollingTask : IPollingTask
    {
        private Task taskPoll;

        private readonly ManualResetEvent stopRequested;
        private readonly AutoResetEvent performTaskImmediately;

        private readonly ISchedulerHelper schedulerHelper;

        public int PollingIntervalMilliseconds { get; private set; }

        /// <summary>
        /// WaitOne(0) checks the event without blocking. The event is manual-reset, so the result
        /// stays true until the next Start resets it.
        /// </summary>
        public virtual bool IsStopRequested => stopRequested.WaitOne(0);

        protected PollingTask(ISchedulerHelper schedulerHelper)
        {
            this.schedulerHelper = schedulerHelper;
            stopRequested = new ManualResetEvent(false);
            performTaskImmediately = new AutoResetEvent(false);
        }

        public void Start(int pollingIntervalMilliseconds)
        {
            PollingIntervalMilliseconds = pollingIntervalMilliseconds;
            if (taskPoll == null)
            {
                stopRequested.Reset();

                BeforeStart();

                // Example: Start(5000) first polls about 5 s after the call, not at once, and then
                // about 5 s after each poll ends.
                taskPoll = schedulerHelper.ScheduleTaskToRun(Polling);
            }
            else
            {
                // The AutoResetEvent releases one wait, so several calls made before the loop
                // waits give one extra poll.
                performTaskImmediately.Set();
            }
        }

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
                    // The field is cleared even if the awaited task throws, so a later Start can
                    // begin a new loop.
                    taskPoll = null;
                }
            }
        }

        public virtual void BeforeStart()
        {
            
        }

        public virtual void BeforeStop()
        {
            
        }

        public async Task Polling()
        {
            // WaitAny returns 0 for the stop event, 1 for the wake event, or WaitTimeout. Only 0
            // ends the loop, and if both events are set the lower index wins. The interval is read
            // on every pass, so a new value takes effect on the next wait.
            while (WaitHandle.WaitAny(new WaitHandle[] { stopRequested, performTaskImmediately },
                        PollingIntervalMilliseconds) != 0)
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
        }

        public abstract Task PollingAsync();
    }
}
