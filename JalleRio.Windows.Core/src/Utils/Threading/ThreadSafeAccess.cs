namespace JalleRio.Windows.Core.Utils.Threading
{
    using System;
    using System.Reactive.Disposables;
    using System.Threading;

    using Common.Interfaces.Threading;

    /// <summary>
    /// Provides support for atomic operations - ProhibitStateChange() method is the one to request removing access for others,
    /// caller successfully gets it only if no thread is in atomic state; meantime caller is inside atomic operation,
    /// no other threads can request an atomic operation.
    /// <example>
    /// using var guardAccess = this.firstGate.ProhibitStateChange();
    /// </example>
    /// </summary>
    public class ThreadSafeAccess : IThreadSafeAccess
    {
        private ManualResetEvent prohibitStateChange;
        private AutoResetEvent canChangeState;

        public ThreadSafeAccess()
        {
            // Signalled while an atomic section is requested or running; waiting state changers
            // wake on it and give up.
            this.prohibitStateChange = new ManualResetEvent(false);
            // Auto-reset with initial signal: a single permit shared by state changers and the
            // atomic section.
            this.canChangeState = new AutoResetEvent(true);
        }

        public IDisposable ProhibitStateChange()
        {
            // Set before waiting so that pending state-change requests fail instead of competing
            // for the permit.
            this.prohibitStateChange.Set();
            // Blocks until any state change currently holding the permit disposes its token.
            this.canChangeState.WaitOne();

            return Disposable.Create(() =>
            {
                this.prohibitStateChange.Reset();
                this.canChangeState.Set();
            });
        }

        public IStateChangeToken RequestStateChange()
        {
            return new StateChangeToken(this);
        }

        private struct StateChangeToken : IStateChangeToken
        {
            private ThreadSafeAccess stateAccess;

            public StateChangeToken(ThreadSafeAccess stateAccess)
            {
                this.stateAccess = stateAccess;

                // if only TRUE has been changed to FALSE, inside atomic operation, no access has been granted
                var result = WaitHandle.WaitAny(
                    new WaitHandle[] {stateAccess.prohibitStateChange, stateAccess.canChangeState});

                // Index 1 means the permit was taken; index 0 means an atomic section is pending,
                // so no permit is held and Dispose must not return one.
                this.CanChangeState = (result == 1);
            }

            public bool CanChangeState { get; }

            public void Dispose()
            {
                if (this.CanChangeState)
                {
                    // Returns the permit; StateChangeToken is a struct, so disposing copies of one
                    // token would set the event again.
                    this.stateAccess.canChangeState.Set();
                }
            }
        }
    }
}
