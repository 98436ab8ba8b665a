/*
 * MEF-exported contract for an online/offline checker. It inherits Start, Stop and the interval
 * from IPollingTask, and adds the current status and an observable of status changes.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Threading;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    [InheritedExport]
    public interface IConnectionHealthChecker : IPollingTask
    {
        bool IsOnline { get; }
        IObservable<bool> StatusChanged { get; }

        /// <summary>
        /// Exists alongside polling, so the first status can be awaited directly.
        /// </summary>
        Task CheckForFirstStatusAsync();
    }
}
