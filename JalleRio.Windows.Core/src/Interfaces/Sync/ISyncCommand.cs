/*
 * Declares one sync operation for a single descriptor, with its process id, SyncAction, log
 * coordinator and token. It offers execute, pause, resume and wait-until-enabled, and returns a
 * SyncProcessException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    public interface ISyncCommand
    {
        CancellationToken CancellationToken { get; }

        LorvinoDescriptor LorvinoDescriptor { get; }

        string ProcessId { get; }

        SyncAction Action { get; }

        ISyncLogCoordinator LogCoordinator { get; }

        /// <summary>
        /// Takes its own token in addition to the CancellationToken property.
        /// </summary>
        Task<SyncResult> ExecuteAsync(CancellationToken cancellationToken);

        void Pause();

        void Resume();

        Task WaitUntilEnabledOrCanceledAsync();

        SyncProcessException ThrowsCancelledOrCreateSyncFailedException();
    }
}
