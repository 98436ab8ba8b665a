using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Utils.Threading;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Hands out the local coordinators and cancels, for a reason, every one whose reasons share
    /// a flag with it: each cancels its token, waits for its work, and then accepts work again.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GlobalCancellationCoordinator : IGlobalCancellationCoordinator
    {
        private readonly List<LocalCancellationCoordinator> coordinators = new List<LocalCancellationCoordinator>();

        public ILocalCancellationCoordinator GetLocalCancellationCoordinator(CancellationReason reason)
        {
            var coordinator = new LocalCancellationCoordinator(new ThreadSafeAccess(), reason);
            lock (coordinators)
            {
                coordinators.Add(coordinator);
            }

            return coordinator;
        }

        public async Task CancelAsync(CancellationReason reason)
        {
            List<LocalCancellationCoordinator> affected;
            lock (coordinators)
            {
                affected = coordinators.Where(c => (c.Reason & reason) != 0).ToList();
            }

            var cancellations = affected.Select(c => c.CancelAsync()).ToArray();
            try
            {
                await Task.WhenAll(cancellations);
            }
            finally
            {
                // A coordinator whose work failed has released itself; the others are released
                // even then.
                foreach (var cancellation in cancellations.Where(c => c.Status == TaskStatus.RanToCompletion))
                {
                    cancellation.Result.Dispose();
                }
            }
        }
    }
}
