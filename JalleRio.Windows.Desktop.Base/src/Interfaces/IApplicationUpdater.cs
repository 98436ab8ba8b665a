/*
 * Declares a generic updater over an UpdateInfo subtype. It reports whether an update is in
 * progress, both as a current flag and as a stream of bool changes. It holds the info of the
 * latest downloaded update and reads the release notes as HTML. A foreground check returns an
 * IApplicationUpdateDownloader, and a background check yields update events.
 */
namespace JalleRio.Windows.Desktop.Interfaces
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using JalleRio.Windows.Core.Models.Enums;
    using JalleRio.Windows.Desktop.Utils.Update;

    public interface IApplicationUpdater<T> where T : UpdateInfo
    {
        IObservable<bool> IsUpdateInProgressChanged { get; }

        bool IsUpdateInProgress { get; }

        T LatestDownloadedUpdateInfo { get; }

        /// <summary>
        /// Both check methods take a CancellationToken; only the foreground check also takes where
        /// it was started from.
        /// </summary>
        Task<IApplicationUpdateDownloader> CheckForUpdatesAsync(UpdateStartedFrom startedFrom, CancellationToken cancellationToken);

        IObservable<ApplicationUpdateEvent> CheckForUpdatesInBackgroundAsync(CancellationToken cancellationToken);

        string ReadOrGetCachedReleaseNotesHtml();
    }
}
