/*
 * Exception type without a message of its own, recognised only by its type.
 */
using System;

namespace JalleRio.Windows.Services.Models
{
    public class HttpResponseMessageNullException : Exception
    {
        public HttpResponseMessageNullException()
        {
        }
    }
}
