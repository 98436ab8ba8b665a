/*
 * Implements IServiceTokenStore with no state: Clear does nothing, and both the token method and
 * the request-message method throw NotSupportedException, so any caller needing a token fails at
 * once.
 */
using System;
using System.Threading.Tasks;

using JalleRio.Windows.Common.Services.Models.Tokens;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;
using System.Net.Http;

namespace JalleRio.Windows.FakeServices
{
    public class FakeServiceTokenStore : IServiceTokenStore
    {
        public void Clear()
        {
        }

        public Task<ServiceToken> GetServiceTokenAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient)
        {
            throw new NotSupportedException();
        }

        public Task<HttpRequestMessage> GetRequestMessageAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient)
        {
            throw new NotSupportedException();
        }
    }
}
