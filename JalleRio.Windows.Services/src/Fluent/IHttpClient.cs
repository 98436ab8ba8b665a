/*
 * Entry point for HTTP work, exported through InheritedExport: plain and token-based calls and
 * downloads come back as fluent builders to configure and then await, while uploads return a task
 * of the result directly. The factory's token-request method and the token store both take an
 * IHttpClient as a parameter.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

namespace JalleRio.Windows.Services.Fluent
{
    [InheritedExport]
    public interface IHttpClient
    {
        IFluentRequest<T> SendAsync<T>(HttpMethod method, string url);

        IFluentRequest<T> SendTokenRequestAsync<T>(ServiceTokenRequest tokenRequest);

        IFluentFileDownloadRequest DownloadFileAsync(string url, string localFilePath);

        Task<ServiceRequestResult<FileUploadResult>> UploadFileAsync(MediaUploadFile fileToUpload,
            MediaUploadInitResult uploadToken, CancellationToken cancellationToken, IObserver<UploadProgress> observer);
    }
}
