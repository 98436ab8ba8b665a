/*
 * Contract for the updater that checks the app cast, either on demand or as a background loop that
 * can be cancelled. It publishes downloaded updates through UpdateAvailable, keeps the latest one,
 * and reads and stores the last notification time for each update.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorbeTia.Models.Update;

namespace NorbeTia.Interfaces
{
    public interface ICoreAutoUpdater
    {
        string AppCastUrl { get; set; }

        IObservable<DownloadedUpdateInfo> UpdateAvailable { get; }

        DownloadedUpdateInfo LatestDownloadedUpdateInfo { get; }

        Task CheckForUpdatesAsync();

        Task CheckingForUpdatesInBackgroundAsync(CancellationToken cancellationToken);

        DateTime GetLastNotificationTime(DownloadedUpdateInfo updateInfo);

        void SaveNotificationTimeUtc(DownloadedUpdateInfo updateInfo, DateTime lastNotificationTimeUtc);
    }
}
