/*
 * Wraps an HttpClient so that sends fail fast while the connection checker reports offline.
 * Requests already in flight are cancelled when the connection status changes to offline.
 */
namespace JalleRio.Windows.Services.Fluent
{
    using System;
    using System.Net.Http;
    using System.Reactive.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using JalleRio.Windows.Common.Interfaces.Platform;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Services.Adapters;

    public class HttpClientAdapter : IHttpClientAdapter, IDisposable
    {
        private readonly HttpClient httpClient;
        private readonly IConnectionHealthChecker connectionHealthChecker;

        public HttpClientAdapter(
            HttpClient httpClient,
            IConnectionHealthChecker connectionHealthChecker)
        {
            this.httpClient = httpClient;
            this.connectionHealthChecker = connectionHealthChecker;

            // With no timeout, a request ends only through its cancellation token, the offline
            // cancellation below, or the server.
            this.httpClient.Timeout = Timeout.InfiniteTimeSpan;

            // Only transitions to offline trigger the subscription. CancelPendingRequests runs on
            // a thread-pool task that is not awaited, and its errors go to IgnoreAllErrors.
            this.connectionHealthChecker.StatusChanged
                .Where(isOnline => !isOnline)
                .Subscribe(_ =>
                    {
                        Task.Run(() => this.httpClient.CancelPendingRequests()).IgnoreAllErrors().Forget();
                    });
        }

        public void Dispose()
        {
            this.httpClient.Dispose();
        }

        public virtual async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            HttpCompletionOption completionOption,
            CancellationToken cancellationToken)
        {
            // The status is checked before sending, so an offline call throws
            // UnavailableConnectionException without touching the network.
            if (!this.connectionHealthChecker.IsOnline)
            {
                throw new UnavailableConnectionException();
            }

            return await this.httpClient.SendAsync(request, completionOption, cancellationToken);
        }
    }
}
