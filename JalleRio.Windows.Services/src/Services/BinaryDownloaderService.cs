/*
 * Wraps an injected IHttpClient to fetch raw bytes, strings and files, building each request
 * through the client's fluent builder. The extension class adds conditional versions of builder
 * steps that hand the request back untouched when their option is off, so DownloadMediaAsync can
 * build one unbroken chain from a DownloadArgs. Every convenience DownloadMediaAsync overload
 * packs its parameters into DownloadArgs and delegates to the virtual DownloadArgs overload, so
 * overriding that one method changes all media downloads.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public static class FluentFileDownloadRequestExtensions
    {
        [DebuggerStepThrough]
        public static IFluentFileDownloadRequest UsingTemporaryFileIfEnabled(this IFluentFileDownloadRequest request, bool useTemporaryFile)
        {
            // When the option is false the builder passes through unchanged, which keeps the
            // caller's chain linear.
            if (!useTemporaryFile) { return request; }

            return request.UsingTemporaryFile();
        }

        [DebuggerStepThrough]
        public static IFluentFileDownloadRequest WithCancellationTokenIfValid(this IFluentFileDownloadRequest request, CancellationToken cancellationToken)
        {
            // A default token compares equal to CancellationToken.None, so both count as no
            // cancellation and the step is skipped.
            if (cancellationToken == CancellationToken.None) { return request; }

            return request.WithCancellationToken(cancellationToken);
        }

        [DebuggerStepThrough]
        public static IFluentFileDownloadRequest WithProgressHandlerIfNotNull(this IFluentFileDownloadRequest request, Action<DownloadProgress> progressHandler)
        {
            if (progressHandler == null) { return request; }

            return request.WithProgressHandler(progressHandler);
        }

        [DebuggerStepThrough]
        public static IFluentFileDownloadRequest WithRethrowExceptions(this IFluentFileDownloadRequest request, bool allowThrowingExceptions)
        {
            // The parameterless overload is invoked only when rethrowing is allowed, and the same
            // request instance is returned to the chain in both cases.
            if (allowThrowingExceptions)
            {
                request.WithRethrowExceptions();
            }

            return request;
        }

        [DebuggerStepThrough]
        public static IFluentFileDownloadRequest WithS3ETagCheckIfEnabled(this IFluentFileDownloadRequest request, bool checkS3ETag)
        {
            if (!checkS3ETag) { return request; }

            return request.WithS3ETagCheck();
        }
    }

    public class BinaryDownloaderService : IBinaryDownloaderService
    {
        private readonly IHttpClient httpClient;

        public BinaryDownloaderService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Requests the bytes without session data cookies and supplies null as the error result;
        /// this overload takes no cancellation token, unlike the one below.
        /// </summary>
        public virtual async Task<byte[]> DownloadBytesAsync(string url)
        {
            return await httpClient.GetAsync<byte[]>(url)
                .WithoutSessionDataCookies()
                .InCaseOfErrorReturn(null);
        }

        public virtual async Task<byte[]> DownloadBytesAsync(string url, CancellationToken token)
        {
            return await httpClient.GetAsync<byte[]>(url)
                .WithoutSessionDataCookies()
                .InCaseOfErrorReturn(null)
                .WithCancellationToken(token);
        }

        public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath)
        {
            return await DownloadMediaAsync(new DownloadArgs(url, filePath));
        }

        public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token, bool allowThrowingExceptions = false)
        {
            return await DownloadMediaAsync(new DownloadArgs(url, filePath)
            {
                CancellationToken = token,
                AllowThrowingExceptions = allowThrowingExceptions
            });
        }

        public async Task<MediaDownloadResult> DownloadMediaAsync(string url, string filePath, CancellationToken token, Action<DownloadProgress> progressHandler, bool useTemporaryFile)
        {
            return await DownloadMediaAsync(new DownloadArgs(url, filePath)
            {
                CancellationToken = token,
                ProgressHandler = progressHandler,
                UseTemporaryFile = useTemporaryFile
            });
        }

        /// <summary>
        /// CloudFront is applied every time, then each optional step in turn. For example,
        /// arguments with UseTemporaryFile false, a default token, a null handler,
        /// AllowThrowingExceptions false and CheckS3ETag false reach the client with only
        /// UsingCloudFront applied.
        /// </summary>
        public virtual async Task<MediaDownloadResult> DownloadMediaAsync(DownloadArgs arguments)
        {
            return await httpClient.DownloadFileAsync(arguments.Url, arguments.DownloadFilePath)
                .UsingCloudFront()
                .UsingTemporaryFileIfEnabled(arguments.UseTemporaryFile)
                .WithCancellationTokenIfValid(arguments.CancellationToken)
                .WithProgressHandlerIfNotNull(arguments.ProgressHandler)
                .WithRethrowExceptions(arguments.AllowThrowingExceptions)
                .WithS3ETagCheckIfEnabled(arguments.CheckS3ETag);
        }

        /// <summary>
        /// Unlike DownloadBytesAsync, this request does not call WithoutSessionDataCookies.
        /// </summary>
        public async Task<string> DownloadStringAsync(string url, CancellationToken token)
        {
            return await httpClient.GetAsync<string>(url)
                .WithCancellationToken(token)
                .InCaseOfErrorReturn(null);
        }
    }
}
