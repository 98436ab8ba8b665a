using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    /// <summary>
    /// Manages update checks and downloads. It is IDisposable, so the owner must dispose it.
    /// </summary>
    public interface IAutoUpdaterManager : IDisposable
    {
        /// <summary>
        /// Produces a value over time that indicates whether update check can be performed.
        /// </summary>
        /// <remarks>
        /// Update check will not be performed if there is already one in progress or an update was
        /// successfuly downloaded.
        /// </remarks>
        IObservable<bool> CanCheckForUpdateStream { get; }

        bool IsSilentUpdateSupported { get; }

        /// <summary>
        /// This can be set, but it is meaningful only where IsSilentUpdateSupported is true.
        /// </summary>
        bool IsSilent { get; set; }

        IObservable<bool> NewUpdatesDownloadedStream { get; }

        /// <summary>
        /// This indicates whether shutdown was initiated by the updater manager.
        /// </summary>
        bool IsShutdownInitiatedByUpdater { get; }

        Task InitializeAsync();

        Task StartUpdateProcessAsync();

        bool IsUpdateDownloaded();

        void TriggerUpdateManually();

        void SetOfflineConfiguration();
    }
}
