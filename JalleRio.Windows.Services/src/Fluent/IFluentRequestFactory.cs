/*
 * Creates every fluent request kind: generic requests from a method and URL, requests built from a
 * service token request with a supplied IHttpClient, downloads to a local path and uploads with
 * progress reporting. InheritedExport from System.ComponentModel.Composition makes implementations
 * composable parts, and the interface also carries the converter-request factory methods and
 * IDisposable.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

namespace JalleRio.Windows.Services.Fluent
{
    [InheritedExport]
    public interface IFluentRequestFactory : IFluentConverterRequestFactory, IDisposable
    {
        IFluentFileDownloadRequest CreateFileDownloadRequest(string url, string localFilePath);

        IFluentFileUploadRequest CreateFileUploadRequest(MediaUploadFile fileToUpload, MediaUploadInitResult uploadToken,
            CancellationToken cancellationToken, IObserver<UploadProgress> uploadObserver);

        IFluentRequest<T> CreateRequest<T>(HttpMethod method, string url);

        IFluentRequest<T> CreateRequestFromServiceTokenRequest<T>(
            ServiceTokenRequest serviceTokenRequest, IHttpClient fluentHttpClient);
    }
}
