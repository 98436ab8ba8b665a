/*
 * Lets at most one holder in at a time through an atomic flag, and publishes each change as true
 * or false on an observable stream. TryToAcquire and Release swap the flag with
 * Interlocked.Exchange, so only the call that actually flips it pushes a value.
 * SingleExecutionAttempt wraps TryToAcquire in a disposable that releases only if it acquired.
 */
namespace JalleRio.Windows.Core.Utils.Threading
{
    using System;
    using System.Reactive.Subjects;
    using System.Threading;

    using Common.Interfaces.Threading;


    public class SingleExecutor : ISingleExecutor
    {
        private const int Acquired = 1;
        private const int Free = 0;

        private int isAcquired;

        private readonly BehaviorSubject<bool> acquiredStream;

        public SingleExecutor()
        {
            this.isAcquired = Free;
            this.acquiredStream = new BehaviorSubject<bool>(false);
        }

        public IObservable<bool> StatusChanged
        {
            get { return this.acquiredStream; }
        }

        public bool IsRunning
        {
            // Reads the stream's last value, not the flag, so it can briefly differ from the flag
            // between the exchange and OnNext.
            get { return this.acquiredStream.Value; }
        }

        public virtual bool TryToAcquire()
        {
            // Exchange returns the old value, so a second caller sees Acquired and gets false at
            // once without waiting.
            if (Interlocked.Exchange(ref this.isAcquired, Acquired) == Free)
            {
                this.acquiredStream.OnNext(true);
                return true;
            }

            return false;
        }

        public virtual void Release()
        {
            if (Interlocked.Exchange(ref this.isAcquired, Free) == Acquired)
            {
                this.acquiredStream.OnNext(false);
            }
        }

        public virtual ISingleExecutionAttempt TryToAcquireAsDisposable()
        {
            return new SingleExecutionAttempt(this);
        }

        public class SingleExecutionAttempt : ISingleExecutionAttempt
        {
            private readonly ISingleExecutor singleExecutor;

            public virtual bool IsAcquired { get; private set; }

            public SingleExecutionAttempt(ISingleExecutor singleExecutor)
            {
                this.singleExecutor = singleExecutor;

                this.IsAcquired = singleExecutor.TryToAcquire();
            }

            public void Dispose()
            {
                if (this.IsAcquired)
                {
                    this.singleExecutor.Release();
                    // Clearing the flag makes a repeated Dispose release nothing.
                    this.IsAcquired = false;
                }
            }
        }
    }
}
