/*
 * Helpers over MediaDownloadResult: checks for success, for a generic failure and for the two
 * server-side failures, plus a mapping from an HTTP status code to a result.
 */
using System.Collections.Generic;
using System.Net;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Common.Services.Models
{
    public static class MediaDownloadResultExtensions
    {
        /// <summary>
        /// Only these two status codes get their own result; every other non-success code maps to
        /// Failed.
        /// </summary>
        private static readonly Dictionary<HttpStatusCode, MediaDownloadResult> HandledStatusCodes = new Dictionary<HttpStatusCode, MediaDownloadResult>
        {
            {HttpStatusCode.NotFound, MediaDownloadResult.NotFoundInServer },
            {HttpStatusCode.Forbidden, MediaDownloadResult.NotAccessibleInServer }
        };

        public static bool Succeeded(this MediaDownloadResult result)
        {
            return result == MediaDownloadResult.Success;
        }

        public static bool Failed(this MediaDownloadResult result)
        {
            return result == MediaDownloadResult.Failed;
        }

        /// <summary>
        /// True only for the two results that ToMediaDownloadResult produces from 404 and 403.
        /// </summary>
        public static bool IsNotRetryableFailure(this MediaDownloadResult result)
        {
            return result == MediaDownloadResult.NotAccessibleInServer ||
                   result == MediaDownloadResult.NotFoundInServer;
        }

        public static MediaDownloadResult ToMediaDownloadResult(this HttpStatusCode statusCode)
        {
            if (statusCode.IsSuccessStatusCode())
            {
                return MediaDownloadResult.Success;
            }

            MediaDownloadResult result;
            // E.g. 404 gives NotFoundInServer, 403 gives NotAccessibleInServer and 500 gives
            // Failed.
            return HandledStatusCodes.TryGetValue(statusCode, out result) ? result : MediaDownloadResult.Failed;
        }
    }
}
