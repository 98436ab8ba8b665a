/*
 * A request whose HTTP message is built by the service token store from a ServiceTokenRequest,
 * rather than from a method and URL. Everything else, including sending through the shared
 * adapter, comes from FluentRequestBase.
 */
namespace JalleRio.Windows.Services.Fluent
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using JalleRio.Windows.Services.Adapters;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

    public class FluentRequestWithServiceToken<T> : FluentRequestBase<T>
    {
        /// <summary>
        /// This is the IHttpClient handed to the token store. The adapter given to the base as
        /// realHttpClient is a separate object.
        /// </summary>
        private readonly IHttpClient fluentHttpClient;
        private readonly IServiceTokenStore serviceTokenStore;
        private readonly ServiceTokenRequest serviceTokenRequest;

        public FluentRequestWithServiceToken(
            IFluentConverterRequestFactory converterRequestFactory,
            IHttpClient fluentHttpClient,
            IServiceTokenStore serviceTokenStore,
            ISerializationHelper serializationHelper,
            ICsrfTokenProvider csrfTokenProvider,
            IPreferencesDataStorage preferencesDataStorage,
            IStructuredLogging structuredLogging,
            IHttpClientAdapter realHttpClient,
            ServiceTokenRequest serviceTokenRequest)
            :
                base(
                    converterRequestFactory,
                    serializationHelper,
                    csrfTokenProvider,
                    preferencesDataStorage,
                    structuredLogging,
                    realHttpClient)
        {
            this.fluentHttpClient = fluentHttpClient;
            this.serviceTokenStore = serviceTokenStore;
            this.serviceTokenRequest = serviceTokenRequest;
        }

        /// <summary>
        /// The message comes back from GetRequestMessageAsync with whatever the store puts into it.
        /// This class adds nothing to the message, and the await keeps the captured context because
        /// no ConfigureAwait is used.
        /// </summary>
        public override async Task<HttpRequestMessage> CreateRequestMessage()
        {
            return await this.serviceTokenStore.GetRequestMessageAsync(this.serviceTokenRequest, this.fluentHttpClient);
        }
    }
}
