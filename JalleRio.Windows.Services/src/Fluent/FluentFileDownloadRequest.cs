/*
 * Downloads one file over HTTP, with options set by chained calls before the request is awaited or
 * subscribed to as an observable. The option methods only set fields, which DownloadAsync reads
 * when it runs. DownloadAsync first asks IsLocalFileTheSameBasedOnEtagAsync whether the download
 * can be skipped. If not, it calls PerformDownloadAsync, optionally twice: once for the CloudFront
 * URL and then for the original URL. The response body goes through DownloadContentAsync, which
 * either copies it in one call or streams it in chunks with progress reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Services.Fluent
{
    public class FluentFileDownloadRequest : IFluentFileDownloadRequest
    {
        private readonly IFileManager fileManager;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly IUrlRewriter urlRewriter;
        private readonly Adapters.IHttpClientAdapter httpClient;
        private readonly string url;
        private readonly string localFilePath;
        private IObserver<DownloadProgress> progressObserver;
        private CancellationToken cancellationToken = CancellationToken.None;
        /// <summary>
        /// Null unless UsingTemporaryFile was called. When set, the body is written here and then
        /// moved over localFilePath. It is disposed after the content is written, or when the ETag
        /// check skips the download.
        /// </summary>
        private ITemporaryFile tempFile;
        private bool checkS3ETag;
        private bool cloudFrontEnabled;
        private bool shouldRethrowExceptions;

        public FluentFileDownloadRequest(IFileManager fileManager, IUserStoragePathProvider userStoragePathProvider, IUrlRewriter urlRewriter, Adapters.IHttpClientAdapter httpClient, string url, string localFilePath)
        {
            this.fileManager = fileManager;
            this.userStoragePathProvider = userStoragePathProvider;
            this.urlRewriter = urlRewriter;
            this.httpClient = httpClient;
            this.url = url;
            this.localFilePath = localFilePath;
        }

        /// <summary>
        /// Lets the request be awaited directly. It uses the observer built by WithProgressHandler,
        /// or null if none was set, so every option must be chained before the await.
        /// </summary>
        public TaskAwaiter<MediaDownloadResult> GetAwaiter()
        {
            return DownloadAsync(progressObserver).GetAwaiter();
        }

        /// <inheritdoc />
        public IFluentFileDownloadRequest UsingCloudFront()
        {
            cloudFrontEnabled = true;
            return this;
        }

        /// <inheritdoc />
        public IFluentFileDownloadRequest UsingTemporaryFile()
        {
            tempFile = userStoragePathProvider.GetTemporaryFile();
            return this;
        }

        /// <inheritdoc />
        public IFluentFileDownloadRequest WithS3ETagCheck()
        {
            checkS3ETag = true;
            return this;
        }

        public IFluentFileDownloadRequest WithCancellationToken(CancellationToken cancellationToken)
        {
            this.cancellationToken = cancellationToken;
            return this;
        }

        public IFluentFileDownloadRequest WithProgressHandler(Action<DownloadProgress> progressHandler)
        {
            // The handler is wrapped with no-op error and completion callbacks. A handler
            // therefore never sees failures, which show only in the returned MediaDownloadResult
            // or in a rethrown exception.
            progressObserver = Observer.Create(progressHandler, _ => { }, () => { });
            return this;
        }

        /// <inheritdoc />
        public IFluentFileDownloadRequest WithRethrowExceptions()
        {
            shouldRethrowExceptions = true;
            return this;
        }

        public IObservable<DownloadProgress> AsObservable()
        {
            // Each subscription starts its own download, and the subscriber receives the progress,
            // completion and error signals directly.
            return Observable.Create<DownloadProgress>(observer => DownloadAsync(observer));
        }

        public virtual async Task<MediaDownloadResult> DownloadAsync(IObserver<DownloadProgress> observer)
        {
            // A matching ETag means the local file is kept and no body is fetched. The unused
            // temporary file is released here because DownloadContentAsync never runs.
            if (await IsLocalFileTheSameBasedOnEtagAsync())
            {
                tempFile?.Dispose();
                observer?.OnCompleted();
                return MediaDownloadResult.Success;
            }

            try
            {
                var downloadUrl = cloudFrontEnabled ? urlRewriter.RewriteToCloudFrontUrl(url) : url;
                // The CloudFront attempt happens only when the rewrite changed the URL. If that
                // attempt returns a non-success status, control falls through to the original URL.
                // For example, if the rewrite returns the same string, only one request is sent.
                if (downloadUrl != url)
                {
                    var result = await PerformDownloadAsync(downloadUrl, observer);
                    if (result.IsSuccessStatusCode())
                    {
                        return MediaDownloadResult.Success;
                    }
                }

                var statusCode = await PerformDownloadAsync(url, observer);
                if (!statusCode.IsSuccessStatusCode())
                {
                    // A failed status is reported to the observer without throwing. The caller
                    // reads the outcome from the mapped result.
                    observer?.OnError(new EnsureSuccessStatusCodeException(statusCode));
                }

                return statusCode.ToMediaDownloadResult();
            }
            catch (Exception ex)
            {
                // Exceptions, including cancellation, are reported to the observer. They become
                // Failed unless WithRethrowExceptions was called.
                observer?.OnError(ex);
                if (shouldRethrowExceptions)
                {
                    throw;
                }
                return MediaDownloadResult.Failed;
            }
        }

        public virtual async Task<HttpStatusCode> PerformDownloadAsync(string url, IObserver<DownloadProgress> observer)
        {
            // ResponseHeadersRead returns as soon as the headers arrive, so the body is streamed
            // from the connection rather than buffered in memory first.
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            using (var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
            {
                if (response.IsSuccessStatusCode)
                {
                    await DownloadContentAsync(response, observer);
                    // Completion is signalled only after the whole body has been written to disk.
                    observer?.OnCompleted();
                }

                return response.StatusCode;
            }
        }

        public virtual async Task DownloadContentAsync(HttpResponseMessage response, IObserver<DownloadProgress> observer)
        {
            // A using block accepts a null resource, so this works with or without a temporary
            // file.
            using (tempFile)
            {
                var tmpFilePath = tempFile != null ? tempFile.FilePath : localFilePath;
                using (var downloadStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    if (observer == null)
                    {
                        await fileManager.WriteFileWithExceptionsAsync(tmpFilePath, downloadStream, cancellationToken);
                    }
                    else
                    {
                        await DownloadStreamToFileWithProgress(response.Content.Headers.ContentLength, downloadStream, tmpFilePath, observer);
                    }
                }

                // The move overwrites an existing file at localFilePath, so the old file is
                // replaced only after the new content is complete.
                if (tmpFilePath != localFilePath)
                {
                    fileManager.MoveFileWithExceptions(tmpFilePath, localFilePath, true);
                }
            }
        }

        public virtual async Task DownloadStreamToFileWithProgress(long? totalLength, Stream downloadStream, string filePath, IObserver<DownloadProgress> observer)
        {
            using (var file = fileManager.CreateFileWithExceptions(filePath))
            {
                if (totalLength != null)
                {
                    // An initial report with only the size lets a listener set up its progress
                    // range before any bytes arrive.
                    observer.OnNext(new DownloadProgress { TotalFileSizeInBytes = totalLength });
                }

                var buffer = new byte[1048576];
                var totalBytes = 0.0;
                int bytesWritten;
                while ((bytesWritten = await downloadStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    // Cancellation is checked again after each read, so a cancel that lands
                    // between chunks stops before more data is written.
                    cancellationToken.ThrowIfCancellationRequested();
                    await file.WriteAsync(buffer, 0, bytesWritten).ConfigureAwait(false);
                    totalBytes += bytesWritten;

                    if (totalLength != null)
                    {
                        // totalBytes is a double so the division is not integer division. For
                        // example, 1,048,576 bytes read of 4,194,304 gives 25. Without a
                        // Content-Length header, no progress reports are sent at all.
                        observer.OnNext(new DownloadProgress { TotalFileSizeInBytes = totalLength, ProgressValue = (totalBytes / totalLength.Value) * 100 });
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the check is enabled, the local file exists, a HEAD request
        /// succeeds, and exactly one ETag header matches the file's MD5. The ETag is compared with
        /// its quotes trimmed and case ignored, so "\"ABC1\"" matches abc1. Any exception yields
        /// false, so the full download proceeds.
        /// </summary>
        public virtual async Task<bool> IsLocalFileTheSameBasedOnEtagAsync()
        {
            if (!checkS3ETag || !fileManager.FileExists(localFilePath))
            {
                return false;
            }

            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Head, url))
                using (var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }

                    IEnumerable<string> values;
                    if (!response.Headers.TryGetValues("ETag", out values) || values.Count() != 1)
                    {
                        return false;
                    }

                    var fileMd5 = fileManager.CalculateFileMD5Hash(localFilePath);
                    return values.Single().Trim('"').Equals(fileMd5, StringComparison.OrdinalIgnoreCase);
                }
            }
            catch
            {
            }

            return false;
        }

        public virtual string GetEtagFilePath() => localFilePath + ".etag";
    }
}
