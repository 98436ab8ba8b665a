/*
 * MEF contract for application updates: fetch an appcast from a URL as text, and download a file
 * to a local path. Progress for the download comes through an IObservable of DownloadProgress.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Core
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface ICoreUpdateService
    {
        Task<string> DownloadAppCastAsync(string appCastUrl, CancellationToken cancellationToken);

        IObservable<DownloadProgress> DownloadAsync(string downloadUrl, string filePath, CancellationToken cancellationToken);
    }
}
