/*
 * Serves as the IHttpClient implementation by handing every request build to an injected request
 * factory. Send and token requests come back as fluent request objects with default session-data
 * cookies added, so callers can chain more settings onto them. Download requests are returned just
 * as the factory made them. Uploads differ: the factory's upload task is awaited here and its
 * result is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

namespace JalleRio.Windows.Services.Fluent
{
    public class FluentHttpClient : IHttpClient
    {
        private readonly IFluentRequestFactory fluentRequestFactory;

        public FluentHttpClient(IFluentRequestFactory fluentRequestFactory)
        {
            this.fluentRequestFactory = fluentRequestFactory;
        }

        public IFluentFileDownloadRequest DownloadFileAsync(string url, string localFilePath)
        {
            return fluentRequestFactory.CreateFileDownloadRequest(url, localFilePath);
        }

        public IFluentRequest<T> SendAsync<T>(System.Net.Http.HttpMethod method, string url)
        {
            return fluentRequestFactory.CreateRequest<T>(method, url).WithDefaultSessionDataCookies();
        }

        public IFluentRequest<T> SendTokenRequestAsync<T>(ServiceTokenRequest tokenRequest)
        {
            // Passes this client into the factory together with the token request, then adds the
            // default cookies just as SendAsync does.
            return fluentRequestFactory.CreateRequestFromServiceTokenRequest<T>(tokenRequest, this)
                .WithDefaultSessionDataCookies();
        }

        public async Task<ServiceRequestResult<FileUploadResult>> UploadFileAsync(MediaUploadFile fileToUpload,
                                                                                   MediaUploadInitResult uploadToken,
                                                                                   CancellationToken cancellationToken = default(CancellationToken),
                                                                                   IObserver<UploadProgress> observer = null)
        {
            // The cancellation token and optional observer go to the factory unchanged.
            return await fluentRequestFactory.CreateFileUploadRequest(fileToUpload, uploadToken, cancellationToken, observer);
        }
    }
}
