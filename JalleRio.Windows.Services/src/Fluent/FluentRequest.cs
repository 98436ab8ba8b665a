/*
 * Builds the HTTP message for a plain request from the method and URL given at construction. All
 * other dependencies are passed on to FluentRequestBase.
 */
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Services.Adapters;

namespace JalleRio.Windows.Services.Fluent
{
    public class FluentRequest<T> : FluentRequestBase<T>
    {
        private readonly HttpMethod method;
        private readonly string url;

        public FluentRequest(
            IFluentConverterRequestFactory converterRequestFactory,
            ISerializationHelper serializationHelper,
            ICsrfTokenProvider csrfTokenProvider,
            IPreferencesDataStorage preferencesDataStorage,
            IStructuredLogging structuredLogging,
            IHttpClientAdapter httpClient,
            HttpMethod method,
            string url)
            : base(
                converterRequestFactory,
                serializationHelper,
                csrfTokenProvider,
                preferencesDataStorage,
                structuredLogging,
                httpClient)
        {
            this.method = method;
            this.url = url;
        }

        /// <summary>
        /// Returns an already completed task because nothing here waits. A new HttpRequestMessage
        /// is made on each call, since HttpClient will not send the same message instance twice.
        /// </summary>
        public override Task<HttpRequestMessage> CreateRequestMessage()
        {
            return Task.FromResult(new HttpRequestMessage(method, url));
        }
    }
}
