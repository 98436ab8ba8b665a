/*
 * Declares the component that starts and stops sync command handling and picks a SyncAction for a
 * descriptor. It builds commands with or without priority and signals through NoCommandAdded.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ISyncCommandManager
    {
        IObservable<Unit> NoCommandAdded { get; }

        /// <summary>
        /// Start returns a Task while Stop does not, so only startup can be awaited.
        /// </summary>
        Task Start();

        void Stop();

        Task<ISyncCommand> CreateCommandAsync(LorvinoDescriptor lorvinoDescriptor, bool isPriority);

        Task<SyncAction> DetermineSyncActionAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
