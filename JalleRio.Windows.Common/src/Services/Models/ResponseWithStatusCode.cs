/*
 * Immutable result of an HTTP call, holding the status code, raw response bytes and content type.
 */
using System.Net;

namespace JalleRio.Windows.Common.Services.Models
{
    public class ResponseWithStatusCode
    {
        public ResponseWithStatusCode(HttpStatusCode StatusCode, byte[] Response, string ContentType)
        {
            // The parameters share the property names, so "this." is needed to assign the
            // properties.
            this.StatusCode = StatusCode;
            this.Response = Response;
            this.ContentType = ContentType;
        }

        public HttpStatusCode StatusCode { get; }
        public byte[] Response { get; }
        public string ContentType { get; }
    }
}
