/*
 * Wraps the body bytes, the response details and a header collection that starts empty; together
 * they form the answer to a browser request. Extension methods build a response from a string or a
 * byte array. The string overloads convert with ToByteArray and then delegate to the byte-array
 * overloads. Only the byte-array overload without details replaces a null array with an empty one.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF.Models
{
    using System.Collections.Specialized;

    using JalleRio.Windows.Common.Utils;

    public class CefRequestResponse
    {
        /// <summary>
        /// Uses fresh default details: status OK and ContinueWithCallback true.
        /// </summary>
        public CefRequestResponse(byte[] data)
            : this(new CefRequestResponseDetails(), data)
        {
        }

        public CefRequestResponse(CefRequestResponseDetails details, byte[] data)
        {
            this.Details = details;
            this.ResponseData = data;
            // Headers always start empty; callers add to the collection, but the property itself
            // cannot be replaced from outside.
            this.Headers = new NameValueCollection();
        }

        public NameValueCollection Headers { get; private set; }

        public CefRequestResponseDetails Details { get; private set; }

        public byte[] ResponseData { get; private set; }
    }

    public static class CefRequestResponseExtensions
    {
        public static CefRequestResponse ToResponse(this string responseData)
        {
            return responseData.ToByteArray().ToResponse();
        }

        public static CefRequestResponse ToResponse(this byte[] responseData)
        {
            return new CefRequestResponse(responseData ?? new byte[0]);
        }

        public static CefRequestResponse ToResponse(this string responseData, CefRequestResponseDetails details)
        {
            return responseData.ToByteArray().ToResponse(details);
        }

        /// <summary>
        /// Wraps the response in an already completed task, for callers that must return a Task
        /// without doing asynchronous work.
        /// </summary>
        public static System.Threading.Tasks.Task<CefRequestResponse> ToResponseTask(
            this string responseData,
            CefRequestResponseDetails details)
        {
            return System.Threading.Tasks.Task.FromResult(responseData.ToByteArray().ToResponse(details));
        }

        public static CefRequestResponse ToResponse(this byte[] responseData, CefRequestResponseDetails details)
        {
            return new CefRequestResponse(details, responseData);
        }
    }
}
