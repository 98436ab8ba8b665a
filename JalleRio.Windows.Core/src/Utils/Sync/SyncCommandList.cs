/*
 * Keeps the pending sync commands for the process, keyed by Lid, with at most one command per Lid.
 * Commands come in two kinds. Normal commands are added through TryEnqueue and also recorded in a
 * FIFO order queue. Priority commands are tracked in a separate set and are never handed out by
 * TryDequeue. The dictionary alone decides membership and the reported count. Count and added
 * notifications are raised after the lock is released, so subscribers run without holding it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Utils.Sync
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SyncCommandList : ISyncCommandList
    {
        /// <summary>
        /// Guards the dictionary, the order queue and the priority set together, so the three stay
        /// consistent with each other.
        /// </summary>
        private readonly object lockObject;

        private readonly Subject<bool> commandAdded;
        /// <summary>
        /// Starts at 0, and as a BehaviorSubject it replays the latest count to each new
        /// subscriber.
        /// </summary>
        private readonly BehaviorSubject<int> commandCountChanged;
        private readonly Dictionary<Lid, ISyncCommand> syncCommands;
        /// <summary>
        /// Holds only Lids added through TryEnqueue. It can keep Lids that were later removed or
        /// marked priority, and TryDequeue discards those when it reaches them.
        /// </summary>
        private readonly Queue<Lid> syncCommandsOrder;
        private readonly HashSet<Lid> priorityCommands;

        public SyncCommandList()
        {
            this.lockObject = new object();

            this.commandAdded = new Subject<bool>();
            this.commandCountChanged = new BehaviorSubject<int>(0);
            this.syncCommands = new Dictionary<Lid, ISyncCommand>();
            this.syncCommandsOrder = new Queue<Lid>();
            this.priorityCommands = new HashSet<Lid>();
        }

        public bool IsAnyCommandQueued
        {
            get 
            {
                lock (lockObject)
                {
                    return syncCommands.Count > 0; 
                }
            }
        }

        public bool IsAnyPriorityCommandQueued
        {
            get 
            {
                lock (lockObject)
                {
                    return priorityCommands.Count > 0; 
                }
            }
        }

        public IObservable<bool> CommandAdded
        {
            get { return commandAdded; }
        }

        public IObservable<int> AllCommandCountChanged
        {
            get { return commandCountChanged; }
        }

        /// <summary>
        /// Returns false for a null command or when any command, normal or priority, already exists
        /// for the same Lid. The existing command is never replaced.
        /// </summary>
        public bool TryEnqueue(ISyncCommand syncCommand)
        {
            int count;
            lock (lockObject)
            {
                if (syncCommand == null)
                {
                    return false;
                }

                var lid = syncCommand.LorvinoDescriptor.Lid;
                if (syncCommands.ContainsKey(lid))
                {
                    return false;
                }

                syncCommands[lid] = syncCommand;
                syncCommandsOrder.Enqueue(lid);
                count = syncCommands.Count;
            }

            // Called outside the lock. A subscriber that calls back into this list therefore
            // cannot deadlock on lockObject.
            NotifyCommandAdded(syncCommand, false);
            NotifyCommandCountChanged(count);

            return true;
        }

        public virtual void NotifyCommandCountChanged(int count)
        {
            commandCountChanged.OnNext(count);
        }
        /// <summary>
        /// Emits CommandAdded only for normal commands, so a priority add does not wake listeners
        /// waiting for queued work. Both kinds signal the InLine sync event on the command's
        /// descriptor state.
        /// </summary>
        public virtual void NotifyCommandAdded(ISyncCommand syncCommand, bool isPriority)
        {
            if (!isPriority)
                commandAdded.OnNext(true);

            syncCommand.LorvinoDescriptor.LorvinoState.SignalSyncEvent(new SyncEvent(syncCommand.Action, SyncStatus.InLine));
        }

        /// <summary>
        /// Pops Lids until it finds one still in the dictionary and not marked priority. The
        /// command is returned but stays in the dictionary until TryRemove. Example: enqueue A and
        /// B, then mark B priority. The first call returns A, the second pops and skips B and
        /// returns null.
        /// </summary>
        public ISyncCommand TryDequeue()
        {
            lock (lockObject)
            {
                while (syncCommandsOrder.Count > 0)
                {
                    var lid = syncCommandsOrder.Dequeue();
                    if (syncCommands.ContainsKey(lid) && !priorityCommands.Contains(lid))
                    {
                        return syncCommands[lid];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// An invalid Lid returns false without notifying. Otherwise the count is published even
        /// when nothing was removed. The order queue is not touched.
        /// </summary>
        public bool TryRemove(Lid lid)
        {
            if (!lid.IsValid())
            {
                return false;
            }

            int count;
            bool isRemoved;
            lock (lockObject)
            {
                priorityCommands.Remove(lid);
                isRemoved = syncCommands.Remove(lid);
                count = syncCommands.Count;
            }

            NotifyCommandCountChanged(count);

            return isRemoved;
        }

        public void Clear()
        {
            lock (lockObject)
            {
                syncCommands.Clear();
                syncCommandsOrder.Clear();
                priorityCommands.Clear();
            }

            NotifyCommandCountChanged(0);
        }

        /// <summary>
        /// Returns false for null or when the Lid is already priority. If a normal command already
        /// exists for the Lid, it is kept and only marked priority, with no notification. A new
        /// command goes into the dictionary but not the order queue.
        /// </summary>
        public bool AddPriorityCommand(ISyncCommand syncCommand)
        {
            int count;
            lock (lockObject)
            {
                if (syncCommand == null)
                {
                    return false;
                }

                var lid = syncCommand.LorvinoDescriptor.Lid;
                if (!priorityCommands.Add(lid))
                {
                    return false;
                }

                if (syncCommands.ContainsKey(lid))
                {
                    return true;
                }

                syncCommands[lid] = syncCommand;                
                count = syncCommands.Count;
            }

            NotifyCommandAdded(syncCommand, true);
            NotifyCommandCountChanged(count);

            return true;
        }

        public bool Contains(Lid lid)
        {
            if (!lid.IsValid())
            {
                return false;
            }

            lock (lockObject)
            {
                return syncCommands.ContainsKey(lid);
            }
        }

        /// <summary>
        /// The result reports only whether the Lid was marked priority. The command is removed from
        /// the dictionary either way, including one added through TryEnqueue.
        /// </summary>
        public bool TryRemovePriorityCommand(Lid lid)
        {
            int count;
            bool isRemoved = false;
            lock (lockObject)
            {
                if (!lid.IsValid())
                {
                    return false;
                }

                isRemoved = priorityCommands.Remove(lid);
                syncCommands.Remove(lid);
                count = syncCommands.Count;
            }

            NotifyCommandCountChanged(count);

            return isRemoved;
        }
    }
}
