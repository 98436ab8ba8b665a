/*
 * Defers disposal of a CEF browser until its request handler has stopped processing.
 * StartDisposing lets only its first call proceed, then hands off to
 * PerformDisposeAfterRequestHandlingStops. That method signals the handler and polls it on the UI
 * scheduler until it is idle, then runs the dispose action and stops polling.
 */
using System;
using System.Threading;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class LorvinoCefBrowserDisposer : ILorvinoCefBrowserDisposer
    {
        private const int NotDisposing = 0;
        private const int StartedDisposing = 1;
        /// <summary>
        /// Holds NotDisposing or StartedDisposing, and never goes back to NotDisposing once set.
        /// </summary>
        private int disposing;

        private readonly ISchedulerHelper schedulerhelper;

        public LorvinoCefBrowserDisposer(ISchedulerHelper schedulerhelper)
        {
            this.schedulerhelper = schedulerhelper;
            this.disposing = NotDisposing;
        }
        
        public ICefRequestHandler RequestHandler { get; set; }

        public virtual void StartDisposing(Action browserDispose)
        {
            if (!this.CheckIfNotDisposing())
            {
                return;
            }

            this.PerformDisposeAfterRequestHandlingStops(browserDispose);
        }

        protected bool CheckIfNotDisposing()
        {
            // Atomic swap: only the caller that sees the old value NotDisposing gets true, so two
            // concurrent calls cannot both proceed.
            return Interlocked.Exchange(ref this.disposing, StartedDisposing) == NotDisposing;
        }

        /// <summary>
        /// Calling this directly skips the once-only check done by StartDisposing.
        /// </summary>
        public void PerformDisposeAfterRequestHandlingStops(Action browserDispose)
        {
            RequestHandler.SignalDisposeRequested();

            IDisposable timer = null;
            // Ticks immediately and then every 200 ms on the UI scheduler; a tick while
            // IsProcessing is true just returns and waits for the next one.
            timer = System.Reactive.Linq.Observable.Timer(TimeSpan.Zero, TimeSpan.FromMilliseconds(200), this.schedulerhelper.UIScheduler)
                .Subscribe(_ => {

                    if (RequestHandler.IsProcessing)
                    {
                        return;
                    }

                    try
                    {
                        // Exceptions from the dispose action are swallowed so that the timer below
                        // is still disposed.
                        browserDispose();
                    }
                    catch (Exception)
                    {
                    }

                    timer.Dispose();
                });
        }
    }
}
