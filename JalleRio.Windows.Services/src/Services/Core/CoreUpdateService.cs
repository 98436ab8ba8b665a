/*
 * Update-related downloads built on the injected HTTP client's fluent requests. The app-cast text
 * comes back as a string, and a file download is exposed as an observable of progress values.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JalleRio.Windows.Common.Services.Interfaces.Core;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services.Core
{
    public class CoreUpdateService : ICoreUpdateService
    {
        private readonly IHttpClient httpClient;

        public CoreUpdateService([NotNull] IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<string> DownloadAppCastAsync(string appCastUrl, CancellationToken cancellationToken)
        {
            // Sent without session data cookies; any failure yields null instead of an exception,
            // so callers must check for null.
            return await httpClient.GetAsync<string>(appCastUrl)
                .WithoutSessionDataCookies()
                .WithCancellationToken(cancellationToken)
                .InCaseOfErrorReturn(null);
        }

        public IObservable<DownloadProgress> DownloadAsync(string downloadUrl, string filePath, CancellationToken cancellationToken)
        {
            // Cancellation is attached to the request before the temporary-file and observable
            // wrappers are applied.
            return httpClient.DownloadFileAsync(downloadUrl, filePath)
                .WithCancellationToken(cancellationToken)
                .UsingTemporaryFile()
                .AsObservable();
        }
    }
}
