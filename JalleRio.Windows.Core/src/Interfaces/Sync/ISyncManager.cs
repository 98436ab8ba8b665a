/*
 * Declares the top-level sync controller. It starts and stops processing, runs a synchronization,
 * and adds priority work by descriptor or by ready command. It also excludes a lorvino by Lid and
 * reports whether one is syncing.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ISyncManager
    {
        IObservable<bool> SyncStatusChanged { get; }

        bool StartProcessing();

        void StopProcessing();

        void PerformSynchronization();

        Task AddPrioritySynchronizationAsync(LorvinoDescriptor lorvinoDescriptor);

        void AddPriorityCommand(ISyncCommand syncCommand);

        Task RestrictLorvinoFromSynchronizationAsync(Lid lid);

        bool IsLorvinoSyncing(Lid lid);
    }
}
