/*
 * Forwards HTTP requests through the fluent client wrapper and turns any reply, including
 * non-success status codes, into a ResponseWithStatusCode holding the status, raw body bytes and
 * media type. Three entry points differ in what they attach: JSON body and referer, referer only,
 * or a plain GET with session cookies left off. Any error in the chain yields the shared
 * service-unavailable response instead.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class ForwardService : IForwardService
    {
        private readonly IHttpClient httpClient;

        /// <summary>
        /// One shared instance with a null body and a null content type. Every failed forward
        /// returns this same object.
        /// </summary>
        public ResponseWithStatusCode ServiceUnavailableResponse { get; } = new ResponseWithStatusCode(System.Net.HttpStatusCode.ServiceUnavailable, null, null);

        public ForwardService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<ResponseWithStatusCode> ForwardWithJsonDataAsync(string url, string data, HttpMethod method)
        {
            // WrapJsonContent returns null for null data, so together with WithContentIfNotNull a
            // null payload sends the request with no body.
            return await httpClient.SendAsync<HttpResponseMessage>(method, url)
                        .WithoutEnsuringSuccessStatusCode()
                        .WithContentIfNotNull(WrapJsonContent(data))
                        .WithReferer("https://presentations.example")
                        .WithConverterTask(GetForwardResponse)
                        .InCaseOfErrorReturn(ServiceUnavailableResponse);
        }

        public async Task<ResponseWithStatusCode> GetResponseAsync(string url, HttpMethod method)
        {
            // Same as the JSON variant but never attaches a body, whatever the method.
            return await httpClient.SendAsync<HttpResponseMessage>(method, url)
                        .WithoutEnsuringSuccessStatusCode()
                        .WithReferer("https://presentations.example")
                        .WithConverterTask(GetForwardResponse)
                        .InCaseOfErrorReturn(ServiceUnavailableResponse);
        }

        public async Task<ResponseWithStatusCode> GetResponseWithoutAuthAsync(string url)
        {
            // This variant always uses GET, sets no referer and leaves session cookies off.
            return await httpClient.GetAsync<HttpResponseMessage>(url)
                        .WithoutEnsuringSuccessStatusCode()
                        .WithoutSessionDataCookies()
                        .WithConverterTask(GetForwardResponse)
                        .InCaseOfErrorReturn(ServiceUnavailableResponse);
        }

        /// <summary>
        /// The body is read fully as bytes whatever the status code, so error pages are forwarded
        /// too. If the reply has no Content-Type header, the media type is null.
        /// </summary>
        public async Task<ResponseWithStatusCode> GetForwardResponse(HttpResponseMessage message)
        {
            var response = await message.Content.ReadAsByteArrayAsync();
            return new ResponseWithStatusCode(message.StatusCode, response, message.Content.Headers.ContentType?.MediaType);
        }

        /// <summary>
        /// Encodes the string with ToByteArray and sets the content type to application/json
        /// without a charset parameter.
        /// </summary>
        HttpContent WrapJsonContent(string jsonData)
        {
            if (jsonData == null) 
                return null;

            var content = jsonData.ToByteArray().ToByteArrayContent();
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return content;
        }
    }
}
