/*
 * Declares a queue of sync commands with a separate priority path. Commands are removed and looked
 * up by Lid, and observables report additions and the total count.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ISyncCommandList
    {
        IObservable<bool> CommandAdded { get; }

        IObservable<int> AllCommandCountChanged { get; }

        bool IsAnyCommandQueued { get; }

        bool IsAnyPriorityCommandQueued { get; }

        bool TryEnqueue(ISyncCommand syncCommand);

        /// <summary>
        /// Unlike the bool-returning Try members, this returns the command itself.
        /// </summary>
        ISyncCommand TryDequeue();

        bool TryRemove(Lid lid);

        bool Contains(Lid lid);

        void Clear();

        bool AddPriorityCommand(ISyncCommand syncCommand);

        bool TryRemovePriorityCommand(Lid lid);
    }
}
