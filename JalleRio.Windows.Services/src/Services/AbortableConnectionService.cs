/*
 * Checks whether a URL answers a HEAD request with a success status within a given timeout, and
 * lets another caller cancel such checks. Connect links a per-call timeout token with a token
 * source shared by the instance. Abort cancels that shared source, and the state flag makes later
 * Connect calls return false until ResetAbort. ResetAbort then installs a fresh source.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Services.Adapters;

namespace JalleRio.Windows.Services.Services
{
    public class AbortableConnectionService : IAbortableConnectionService
    {
        /// <summary>
        /// The state is kept as a long so that Interlocked can read and swap it atomically; 1
        /// allows connections and 0 means aborted.
        /// </summary>
        const long Enabled = 1;
        const long Disabled = 0;

        readonly IHttpClientAdapter httpClient;
        /// <summary>
        /// Shared by every in-flight Connect, so cancelling it stops all of them at once;
        /// ResetAbort replaces it after it has been cancelled.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        long enabledState;

        public AbortableConnectionService()
        {
            var httpClientHandler = new HttpClientHandler();
            var httpClient = new HttpClient(httpClientHandler);
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Lorvino/1.0 CFNetwork");

            this.httpClient = new HttpClientAdapterForConnectionCheck(httpClient);

            this.enabledState = Enabled;
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        public async Task<bool> Connect(string url, int connectionTimeoutMilliseconds)
        {
            try
            {
                if (Interlocked.Read(ref this.enabledState) == Disabled)
                {
                    return false;
                }

                using (var cts = new CancellationTokenSource())
                {
                    // The linked token fires when either Abort cancels the shared source or the
                    // per-call timer elapses; with 5000 ms, a request that has no headers after
                    // five seconds is cancelled.
                    var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(this.cancellationTokenSource.Token, cts.Token);

                    using (linkedTokenSource)
                    {
                        cts.CancelAfter(connectionTimeoutMilliseconds);

                        using (var message = new HttpRequestMessage(HttpMethod.Head, url))
                        {
                            // ResponseHeadersRead lets the call finish once the status line and
                            // headers arrive, without waiting for any body.
                            using (var response = await this.httpClient.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, linkedTokenSource.Token))
                            {
                                return response.IsSuccessStatusCode;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Timeouts, aborts and network or URL errors all surface as exceptions and end up
                // as false, so callers cannot tell them apart.
                return false;
            }
        }

        public void Abort()
        {
            // Exchange returns the previous value, so only the call that moves the state from
            // Enabled cancels the source; repeated Abort calls do nothing.
            if (Interlocked.Exchange(ref this.enabledState, Disabled) == Enabled)
            {
                this.cancellationTokenSource.Cancel();
            }
        }

        public void ResetAbort()
        {
            // A cancelled source stays cancelled, so every later linked token would start already
            // cancelled unless it is replaced. Only the call that moves the state from Disabled
            // performs the swap.
            if (Interlocked.Exchange(ref this.enabledState, Enabled) == Disabled)
            {
                this.cancellationTokenSource.Dispose();
                this.cancellationTokenSource = new CancellationTokenSource();
            }
        }
    }
}
