/*
 * Describes a file download that can either be awaited for a MediaDownloadResult or watched as a
 * stream of DownloadProgress values. Each option method returns the same interface, so settings
 * such as cancellation, temporary file use or progress handling are chained first, then the
 * download is awaited or observed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Services.Fluent
{
    public interface IFluentFileDownloadRequest
    {
        TaskAwaiter<MediaDownloadResult> GetAwaiter();

        IObservable<DownloadProgress> AsObservable();

        IFluentFileDownloadRequest UsingCloudFront();

        IFluentFileDownloadRequest UsingTemporaryFile();

        IFluentFileDownloadRequest WithCancellationToken(CancellationToken cancellationToken);

        IFluentFileDownloadRequest WithS3ETagCheck();

        IFluentFileDownloadRequest WithProgressHandler(Action<DownloadProgress> progressObserver);

        IFluentFileDownloadRequest WithRethrowExceptions();
    }
}
