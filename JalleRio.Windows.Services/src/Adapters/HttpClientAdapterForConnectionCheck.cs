/*
 * Wraps an HttpClient for connection checks: it sets fixed User-Agent and Connection: Close
 * default headers once, passes each send straight to the client, and disposes the client it was
 * given.
 */
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services;

namespace JalleRio.Windows.Services.Adapters
{
	public class HttpClientAdapterForConnectionCheck : IHttpClientAdapter
	{
		protected readonly HttpClient httpClient;

		public HttpClientAdapterForConnectionCheck(HttpClient httpClient)
		{
			this.httpClient = httpClient;

			this.httpClient.DefaultRequestHeaders.Add("User-Agent", "Lorvino/1.0 CFNetwork");
			// Connection: Close asks the server to close the connection after each response, so
			// each check opens a new connection.
			this.httpClient.DefaultRequestHeaders.Add("Connection", "Close");
		}

		public void Dispose()
		{
			this.httpClient.Dispose();
		}

		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage requestMessage, HttpCompletionOption completionOption, System.Threading.CancellationToken token)
		{
            return httpClient.SendAsync(requestMessage, completionOption, token);
		}
	}
}
