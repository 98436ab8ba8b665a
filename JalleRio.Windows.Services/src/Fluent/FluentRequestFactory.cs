/*
 * Builds one HTTP pipeline in the constructor and hands the resulting adapter to every request
 * object it creates, so all requests share a single HttpClient. Sends pass through a progress
 * handler, then request logging, then an AutoRedirectHandler, and finally an HttpClientHandler.
 * That innermost handler neither follows redirects nor manages cookies itself. Plain,
 * service-token, converter, download and upload requests are created from the shared dependencies.
 * File uploads also receive the progress handler. Dispose disposes the adapter, which disposes the
 * HttpClient, so requests created earlier can no longer send afterwards.
 */
namespace JalleRio.Windows.Services.Fluent
{
    using System;
    using System.ComponentModel.Composition;
    using System.Net.Http;
    using System.Net.Http.Handlers;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Interfaces.IO;
    using JalleRio.Windows.Common.Interfaces.Media;
    using JalleRio.Windows.Common.Interfaces.Platform;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
    using JalleRio.Windows.Services.Adapters;
    
    /// <summary>
    /// With the Shared policy, a MEF container hands the same factory instance to every importer,
    /// and therefore the same HttpClient.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FluentRequestFactory : IFluentRequestFactory, IFluentConverterRequestFactory, IDisposable
    {
        /// <summary>
        /// Passed to AutoRedirectHandler as the number of redirects it is allowed to follow.
        /// </summary>
        private const int MaxAutomaticRedirections = 10;

        private readonly IStructuredLogging structuredLogging;

        private readonly ISerializationHelper serializationHelper;

        private readonly IServiceTokenStore serviceTokenStore;

        private readonly IPreferencesDataStorage preferencesDataStorage;

        private readonly IFileManager fileManager;

        private readonly IUserStoragePathProvider userStoragePathProvider;

        private readonly IMediaUploadUtility mediaUploadUtility;

        private readonly IUrlRewriter urlRewriter;
        private readonly IHttpClientAdapter httpClientAdapter;
        private readonly ProgressMessageHandler progressMessageHandler;
        private readonly ICsrfTokenProvider csrfTokenProvider;

        /// <summary>
        /// connectionHealthChecker and requestHeaderCookieParser are not stored; they are used only
        /// while building the pipeline and the adapter.
        /// </summary>
        public FluentRequestFactory(
            IStructuredLogging structuredLogging,
            ISerializationHelper serializationHelper,
            ICsrfTokenProvider csrfTokenProvider,
            IServiceTokenStore serviceTokenStore,
            IPreferencesDataStorage preferencesDataStorage,
            IConnectionHealthChecker connectionHealthChecker,
            IFileManager fileManager,
            IUserStoragePathProvider userStoragePathProvider,
            IMediaUploadUtility mediaUploadUtility,
            IUrlRewriter urlRewriter,
            IRequestHeaderCookieParser requestHeaderCookieParser)
        {
            this.structuredLogging = structuredLogging;
            this.serializationHelper = serializationHelper;
            this.csrfTokenProvider = csrfTokenProvider;
            this.serviceTokenStore = serviceTokenStore;
            this.preferencesDataStorage = preferencesDataStorage;
            this.fileManager = fileManager;
            this.userStoragePathProvider = userStoragePathProvider;
            this.mediaUploadUtility = mediaUploadUtility;
            this.urlRewriter = urlRewriter;

            // With AllowAutoRedirect off, 3xx responses come back to AutoRedirectHandler, which
            // gets the limit, the preferences storage and the cookie parser. With UseCookies off,
            // cookie headers are not replaced by the handler's own container.
            var normalRequestHandler = new HttpRequestLoggingHandler(
                new AutoRedirectHandler(
                    new HttpClientHandler
                    {
                        UseCookies = false,
                        AllowAutoRedirect = false
                    },
                    MaxAutomaticRedirections,
                    preferencesDataStorage,
                    requestHeaderCookieParser),
                structuredLogging);

            // The handler is kept in a field because CreateFileUploadRequest passes it to uploads,
            // which can then observe send progress through it.
            progressMessageHandler = new ProgressMessageHandler(normalRequestHandler);

            var httpClient = new HttpClient(progressMessageHandler);
            // Default headers go out on every request sent through this client, including
            // downloads and uploads.
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Lorvino/1.0 CFNetwork");
            // This virtual call runs inside the constructor, so an override runs before any
            // derived constructor body and cannot rely on fields set there.
            this.httpClientAdapter = CreateNewHttpClientAdapter(httpClient, connectionHealthChecker);
        }

        public IFluentRequest<T> CreateRequestFromServiceTokenRequest<T>(ServiceTokenRequest serviceTokenRequest, IHttpClient fluentHttpClient)
        {
            // The caller's IHttpClient is passed on for the token store to use when it builds the
            // message; the shared adapter is passed separately.
            return new FluentRequestWithServiceToken<T>(
                this,
                fluentHttpClient,
                this.serviceTokenStore,
                this.serializationHelper,
                this.csrfTokenProvider,
                this.preferencesDataStorage,
                this.structuredLogging,
                this.httpClientAdapter,
                serviceTokenRequest);
        }

        public IFluentRequest<T> CreateRequest<T>(HttpMethod method, string url)
        {
            return new FluentRequest<T>(
                this,
                this.serializationHelper,
                this.csrfTokenProvider,
                this.preferencesDataStorage,
                this.structuredLogging,
                this.httpClientAdapter,
                method,
                url);
        }

        public IFluentConverterRequest<TResponse, TResult> CreateConverterRequest<TResponse, TResult>(
            IFluentRequest<TResponse> baseRequest,
            Func<TResponse, TResult> converter)
        {
            // Generic methods cannot be specialised per type argument, so the type is checked at
            // run time. The casts through object succeed only because TResponse is then exactly
            // HttpResponseMessage. For example, <HttpResponseMessage, string> gets
            // FluentConverterRequestForHttpResponse, while <SomeModel, string> falls through to
            // the general class.
            if (typeof(TResponse) == typeof(HttpResponseMessage))
            {
                return (IFluentConverterRequest<TResponse, TResult>)(object)new FluentConverterRequestForHttpResponse<TResult>(
                    (IFluentRequest<HttpResponseMessage>)(object)baseRequest,
                    (Func<HttpResponseMessage, TResult>)(object)converter);
            }

            return new FluentConverterRequest<TResponse, TResult>(baseRequest, converter);
        }

        public IFluentConverterRequest<TResponse, TResult> CreateConverterRequest<TResponse, TResult>(
            IFluentRequest<TResponse> baseRequest,
            Func<TResponse, System.Threading.Tasks.Task<TResult>> converter)
        {
            // Same dispatch as the synchronous overload, for converters that return a Task.
            if (typeof(TResponse) == typeof(HttpResponseMessage))
            {
                return (IFluentConverterRequest<TResponse, TResult>)(object)new FluentConverterRequestForHttpResponse<TResult>(
                    (IFluentRequest<HttpResponseMessage>)(object)baseRequest,
                    (Func<HttpResponseMessage, System.Threading.Tasks.Task<TResult>>)(object)converter);
            }

            return new FluentConverterRequest<TResponse, TResult>(baseRequest, converter);
        }

        public IFluentFileDownloadRequest CreateFileDownloadRequest(string url, string localFilePath)
        {
            // Downloads get the file and path services and the URL rewriter, but not the progress
            // handler.
            return new FluentFileDownloadRequest(
                this.fileManager,
                this.userStoragePathProvider,
                this.urlRewriter,
                this.httpClientAdapter,
                url,
                localFilePath);
        }

        public IFluentFileUploadRequest CreateFileUploadRequest(MediaUploadFile fileToUpload, MediaUploadInitResult uploadToken, System.Threading.CancellationToken cancellationToken, IObserver<UploadProgress> uploadObserver)
        {
            return new FluentFileUploadRequest(
                this.fileManager,
                this.mediaUploadUtility,
                this.httpClientAdapter,
                this.progressMessageHandler,
                fileToUpload,
                uploadToken,
                cancellationToken,
                uploadObserver);
        }

        public void Dispose()
        {
            this.httpClientAdapter.Dispose();
        }

        /// <summary>
        /// Subclasses can override this to supply another adapter around the same HttpClient and
        /// health checker.
        /// </summary>
        protected virtual IHttpClientAdapter CreateNewHttpClientAdapter(HttpClient httpClient, IConnectionHealthChecker connectionHealthChecker)
        {
            return new HttpClientAdapter(httpClient, connectionHealthChecker);
        }
    }
}
