/*
 * Tracks whether a URL is reachable by polling it on a PollingTask schedule and publishing
 * debounced online or offline changes. Each poll result, and each operating-system report that the
 * network went away, passes through ProcessConnectionResult. That method keeps the last two
 * results and flips IsOnline only when both agree with the new state. Starting resets the
 * abortable connection service and stopping aborts it, so pending checks can be cancelled.
 * CheckForFirstStatusAsync sets and publishes an initial state before regular polling begins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Desktop.Utils.Offline
{
    /// <summary>
    /// MEF shares one instance per container, so all importers see the same status.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ConnectionHealthChecker : PollingTask, IConnectionHealthChecker
    {
        public const int ConnectionTimeoutMs = 5000;
        /// <summary>
        /// Number of consecutive agreeing results needed before the published status flips.
        /// </summary>
        public const int PreserveStatusHistoryCount = 2;

        private readonly IAbortableConnectionService abortableCoreService;
        private readonly ISubject<bool> status;
        private readonly Queue<bool> statusQueue;
        private readonly object connectionResultLock = new object();
        public readonly string urlToCheck;

        public ConnectionHealthChecker(
            IAbortableConnectionService abortableCoreService,
            IConnectionHealthCheckerUrlProvider connectionHealthCheckerUrlProvider,
            ISchedulerHelper schedulerHelper) : base(schedulerHelper)
        {
            this.abortableCoreService = abortableCoreService;
            this.urlToCheck = connectionHealthCheckerUrlProvider.UrlToCheck;

            status = new Subject<bool>();
            statusQueue = new Queue<bool>(PreserveStatusHistoryCount + 1);
            IsOnline = false;

            // Only loss of availability is pushed immediately; regained availability waits for the
            // next successful poll.
            NetworkChange.NetworkAvailabilityChanged += (source, e) =>
            {
                if (!e.IsAvailable)
                {
                    ProcessConnectionResult(false);
                }
            };
        }

        public bool IsOnline { get; private set; }

        public IObservable<bool> StatusChanged
        {
            get { return status; }
        }

        public override void BeforeStart()
        {
            abortableCoreService.ResetAbort();
        }

        public override void BeforeStop()
        {
            abortableCoreService.Abort();
        }

        public override async Task PollingAsync()
        {
            var connected = await abortableCoreService.Connect(urlToCheck, ConnectionTimeoutMs);
            ProcessConnectionResult(connected);
        }

        public virtual void ProcessConnectionResult(bool connected)
        {
            // Results that arrive after a stop was requested are discarded and do not touch the
            // history.
            if (IsStopRequested)
            {
                return;
            }

            // Serializes polling results with network-change events, which arrive on other
            // threads.
            lock (connectionResultLock)
            {
                if (statusQueue.Count == PreserveStatusHistoryCount)
                {
                    statusQueue.Dequeue();
                }
                statusQueue.Enqueue(connected);

                if (connected && !IsOnline)
                {
                    // Example: offline with history [false, true] stays offline; the next true
                    // gives [true, true] and switches to online.
                    if (statusQueue.All(status => status))
                    {
                        UpdateStatus(true);
                    }
                }

                if (!connected && IsOnline)
                {
                    // Mirror case: online with [true, false] stays online until a second
                    // consecutive false.
                    if (statusQueue.All(status => !status))
                    {
                        UpdateStatus(false);
                    }
                }
            }
        }

        public virtual void UpdateStatus(bool connected)
        {
            IsOnline = connected;
            // When called from ProcessConnectionResult, subscribers run synchronously while the
            // lock is still held.
            status.OnNext(connected);
        }

        public async Task CheckForFirstStatusAsync()
        {
            // Uses a 1000 ms timeout, shorter than the 5000 ms used for regular polls.
            var connected = await abortableCoreService.Connect(urlToCheck, 1000);

            // IsOnline is set first so ProcessConnectionResult only records the result in the
            // history without triggering a transition; UpdateStatus then publishes the initial
            // state unconditionally.
            IsOnline = connected;
            ProcessConnectionResult(IsOnline);
            UpdateStatus(IsOnline);
        }
    }
}
