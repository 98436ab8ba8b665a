namespace JalleRio.Windows.Services.Services
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Fluent;

    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
    using JalleRio.Windows.Common.Services.Models.Tokens;

    /// <summary>
    /// Conversion service implementation. Handles communication with the backend which converts an attachment so it can be
    /// added as an item to presentation.
    /// </summary>
    public class ConversionService : IConversionService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionService"/> class.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="serviceTokenStore">The service token store.</param>
        public ConversionService(IHttpClient httpClient, IServiceTokenStore serviceTokenStore)
        {
            this.httpClient = httpClient;
            this.serviceTokenStore = serviceTokenStore;
        }

        /// <summary>
        /// HTTP Client used to communicate with the backend
        /// </summary>
        private readonly IHttpClient httpClient;

        /// <summary>
        /// Store of service tokens
        /// </summary>
        private readonly IServiceTokenStore serviceTokenStore;

        /// <summary>
        /// Gets the token used to start the conversion.
        /// </summary>
        /// <returns>Conversion Request Token</returns>
        public async Task<MediaConversionToken> GetStartConversionTokenAsync()
        {
            // A new MediaConversionTokenRequest is created on each call. Any reuse of a token
            // depends on the store, not on this class.
            var serviceToken = await this.serviceTokenStore
                .GetServiceTokenAsync(new MediaConversionTokenRequest(), this.httpClient);

            // The generic service token is converted to the conversion-specific type that the
            // start, check and finish calls expect.
            var token = serviceToken.ToEditorServiceToken<MediaConversionToken>();

            return token;
        }

        /// <summary>
        /// Starts the conversion. 
        /// </summary>
        /// <param name="parameters">Selecting file's file parameters.</param>
        /// <returns>
        /// Conversion Request Token
        /// </returns>
        public async Task<ServiceRequestResult<MediaConversionInitResult>> StartConversionAsync(byte[] parameters)
        {
            // This overload does not take a token from the caller. It passes a new
            // MediaConversionTokenRequest to SendTokenRequestAsync, so getting the token and
            // starting the conversion happen in one call.
            return await this.httpClient.SendTokenRequestAsync<MediaConversionInitResult>(new MediaConversionTokenRequest())
                .WithContent(parameters)
                .WithXLorvinoHeader()
                .AsServiceRequestResult();
        }

        /// <summary>
        /// Starts the conversion.
        /// </summary>
        /// <param name="token">Service Token</param>
        /// <param name="parameters">Selecting file's file parameters.</param>
        /// <returns>Conversion Request Token</returns>
        public async Task<ServiceRequestResult<MediaConversionInitResult>> StartConversionAsync(MediaConversionToken token, byte[] parameters)
        {
            // The caller supplies the token, normally the one returned by
            // GetStartConversionTokenAsync, so the same token can be reused for the later check
            // and finish calls.
            return await this.httpClient.SendRequestAsync<MediaConversionInitResult>(token)
                .WithContent(parameters)
                .WithXLorvinoHeader()
                .AsServiceRequestResult();
        }

        /// <summary>
        /// Checks the conversion.
        /// </summary>
        /// <param name="token">Service Token</param>
        /// <param name="cancellationToken">Tells conversion the request expired and the communication has been finished</param>
        /// <returns>MediaConversionProgressResult</returns>
        public async Task<ServiceRequestResult<MediaConversionProgressResult>> CheckConversionAsync(MediaConversionToken token, CancellationToken cancellationToken)
        {
            // Unlike the other calls, this one uses the token's own method and URL and passes the
            // token header as an "authorization" query parameter instead of a header. It is the
            // only call that takes a cancellation token, so polling can be stopped by the caller
            // while the other steps always run to completion.
            return await this.httpClient
                .SendAsync<MediaConversionProgressResult>(token.Method, token.Url)
                .WithQuery("authorization", token.Header)
                .WithCancellationToken(cancellationToken)
                .AsServiceRequestResult();
        }

        /// <summary>
        /// Finishes the conversion.
        /// </summary>
        /// <param name="token">Service Token</param>
        /// <param name="formData">Selecting file's file parameters.</param>
        /// <returns>MediaConversionResult</returns>
        public async Task<ServiceRequestResult<MediaConversionResult>> FinishConversionAsync(MediaConversionToken token, IDictionary<string, string> formData)
        {
            // The finish step sends form fields rather than the raw parameter bytes, but it keeps
            // the same X-Lorvino header as the start call.
            return await this.httpClient.SendRequestAsync<MediaConversionResult>(token)
                .WithFormData(formData)
                .WithXLorvinoHeader()
                .AsServiceRequestResult();
        }
    }
}
