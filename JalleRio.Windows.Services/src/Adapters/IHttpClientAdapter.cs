using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Adapters
{
    /// <summary>
    /// The one call every request sends through, so the HttpClient behind it can be shared or
    /// replaced.
    /// </summary>
    public interface IHttpClientAdapter : IDisposable
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken);
    }
}
