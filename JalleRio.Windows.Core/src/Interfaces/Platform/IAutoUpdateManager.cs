/*
 * Publishes update state through observables: in-progress changes, downloaded and installed
 * events, and progress values, alongside synchronous flags. Unit marks events that carry no data.
 * A manual update can be started from a given source, and an action can be scheduled to run after
 * shutdown.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IAutoUpdateManager : IDisposable
    {
        IObservable<bool> IsUpdateInProgressChanged { get; }
        bool IsUpdateInProgress { get; }

        IObservable<Unit> UpdatesDownloadedStream { get; }
        IObservable<Unit> UpdatesInstalledStream { get; }
        IObservable<ApplicationUpdateProgress> UpdateProgress { get; }
        bool IsShutdownInitiatedByUpdater { get; }

        void Initialize();

        Task StartManualUpdateProcessAsync(UpdateStartedFrom startedFrom);

        void ScheduleUpdateActionAfterShutdown();
    }
}
