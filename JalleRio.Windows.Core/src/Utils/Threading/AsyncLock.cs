using System;
using System.Threading;
using System.Threading.Tasks;


namespace JalleRio.Windows.Core.Utils.Threading
{
    using Common.Interfaces.Threading;


    /// <summary>
    /// Provides synchronization mechanism for async code.
    /// </summary>
    public class AsyncLock : IAsyncLock
    {
        /// <summary>
        /// Internal synchronization mechanism
        /// </summary>
        private readonly SemaphoreSlim semaphore;

        /// <summary>
        /// A completed task which holds the releaser returned after lock is acquired.
        /// </summary>
        private readonly Task<IDisposable> releaserTask;

        /// <summary>
        /// Creates AsyncLock with specified configuration.
        /// </summary>
        public AsyncLock(int initialCount = 1, int maxCount = 1)
        {
            // Non-positive counts are raised to 1, so a lock built with zero or negative values
            // still admits one holder instead of throwing.
            if (initialCount <= 0)
            {
                initialCount = 1;
            }

            if (maxCount <= 0)
            {
                maxCount = 1;
            }

            this.semaphore = new SemaphoreSlim(initialCount, maxCount);
            // One releaser instance is shared by every acquisition; it holds no per-acquire state,
            // so handing out the same object each time is enough.
            this.releaserTask = Task.FromResult((IDisposable) new AsyncLockReleaser(this));
        }

        /// <summary>
        /// Acquires an access to this lock.
        /// Task may be canceled with <paramref name="cancellationToken"/>.
        /// </summary>
        public Task<IDisposable> LockAsync(CancellationToken cancellationToken)
        {
            // If the token is cancelled, the wait task is cancelled, and so is the task returned
            // below: no releaser is handed out without the lock.
            var waitTask = this.semaphore.WaitAsync(cancellationToken);

            // If the lock was taken synchronously then release task may be safely returned.
            if (waitTask.Status == TaskStatus.RanToCompletion)
            {
                // Returning the cached completed task avoids allocating a continuation on the
                // uncontended path.
                return this.releaserTask;
            }

            // If task wasn't completed synchronously we need to invoke continuation.
            return waitTask.ContinueWith(
                (_, state) => (IDisposable) state,
                this.releaserTask.Result,
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        /// <summary>
        /// Basic implementation of releaser
        /// </summary>
        private class AsyncLockReleaser : IDisposable
        {
            /// <summary>
            /// Async lock instance which acquires next releaser.
            /// </summary>
            private readonly AsyncLock asyncLock;

            public AsyncLockReleaser(AsyncLock asyncLock)
            {
                this.asyncLock = asyncLock;
            }

            public void Dispose()
            {
                try
                {
                    // Release failing with SemaphoreFullException means the count is already at
                    // its maximum, e.g. a second Dispose of the same releaser; it is swallowed so
                    // double disposal does not throw.
                    this.asyncLock.semaphore.Release();
                }
                catch (SemaphoreFullException)
                {
                    // No need to do anything here.
                }
            }
        }
    }
}
