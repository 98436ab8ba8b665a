/*
 * MEF contract for downloading from a URL as a byte array, as a string, or into a file on disk.
 * File downloads report a MediaDownloadResult code rather than the content itself. The overloads
 * add a CancellationToken, a progress callback, a temporary-file option, or a single DownloadArgs
 * bundle.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IBinaryDownloaderService
    {
        Task<byte[]> DownloadBytesAsync(string url);

        Task<byte[]> DownloadBytesAsync(string url, CancellationToken token);

        Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath);

        /// <summary>
        /// allowThrowingExceptions is optional and defaults to false.
        /// </summary>
        Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token, bool allowThrowingExceptions = false);

        Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token, Action<DownloadProgress> progressHandler, bool useTemporaryFile);

        Task<MediaDownloadResult> DownloadMediaAsync(DownloadArgs arguments);

        Task<string> DownloadStringAsync(string url, CancellationToken token);
    }
}
