/*
 * Exported store for service tokens: callers get a token or a prepared HttpRequestMessage for a
 * ServiceTokenRequest, passing the IHttpClient to use, and Clear resets the store.
 */
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Common.Services.Models.Tokens;

namespace JalleRio.Windows.Services.Fluent
{
    [InheritedExport]
    public interface IServiceTokenStore
    {
        void Clear();

        Task<ServiceToken> GetServiceTokenAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient);

        Task<HttpRequestMessage> GetRequestMessageAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient);
    }
}
