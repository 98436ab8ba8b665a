/*
 * Disposable handle to a checked update: it holds the check result, can cancel, and downloads and
 * installs the update while emitting a stream of update events.
 */
using System;

using JalleRio.Windows.Desktop.Utils.Update;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface IApplicationUpdateDownloader : IDisposable
    {
        CheckForUpdateResult CheckForUpdateResult { get; }

        void CancelUpdate();


        IObservable<ApplicationUpdateEvent> DownloadAndInstallUpdateAsync();
    }
}
