/*
 * Carries the settings for one download: the URL and target path are fixed when it is constructed,
 * while cancellation, progress reporting and the option flags are set afterwards.
 */
using System;
using System.Threading;

namespace JalleRio.Windows.Common.Services.Models
{
    public class DownloadArgs
    {
        public DownloadArgs(string url, string downloadFilePath)
        {
            Url = url;
            DownloadFilePath = downloadFilePath;
        }

        public string Url { get; }

        public string DownloadFilePath { get; }

        public CancellationToken CancellationToken { get; set; }

        public Action<DownloadProgress> ProgressHandler { get; set; }

        public bool UseTemporaryFile { get; set; }

        public bool CheckS3ETag { get; set; }

        public bool AllowThrowingExceptions { get; set; }
    }
}
