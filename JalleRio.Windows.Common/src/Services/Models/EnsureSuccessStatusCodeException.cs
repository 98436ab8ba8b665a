/*
 * Exception for a non-success HTTP response that keeps the status code and, when given, a service
 * error code, with a fixed message built from the numeric status.
 */
using System;
using System.Net;

namespace JalleRio.Windows.Common.Services.Models
{
    public class EnsureSuccessStatusCodeException : Exception
    {
        public EnsureSuccessStatusCodeException(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
            // The message embeds the numeric code, e.g. NotFound gives "Status code 200 was
            // expected, but it is 404".
            Message = string.Format($"Status code 200 was expected, but it is {(int) StatusCode}");
        }

        /// <summary>
        /// Chains to the status-code constructor first, so the message is set before the error code
        /// is stored.
        /// </summary>
        public EnsureSuccessStatusCodeException(HttpStatusCode statusCode, string lorvinoErrorCode) 
            : this(statusCode)
        {
            LorvinoErrorCode = lorvinoErrorCode;
        }

        public HttpStatusCode StatusCode { get; }

        #region Overrides of Exception

        public override string Message { get; }

        #endregion

        public string LorvinoErrorCode { get; }
    }
}
