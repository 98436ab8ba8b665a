/*
 * Supplies service tokens and builds authorized request messages from them. A token comes from an
 * in-memory cache keyed by request URL when the request is cacheable and the token passes the
 * validity check. Otherwise, while online, a new token is posted for and cached if valid. Without
 * a valid token the methods return null, which GetRequestMessageAsync passes on instead of a
 * message. The class is registered as a shared part, so everything that imports it shares one
 * cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Common.Services.Models.Tokens;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Services.Fluent
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class ServiceTokenStore : IServiceTokenStore
	{
		private readonly IConnectionHealthChecker connectionHealthChecker;
		/// <summary>
		/// A token stamped at 10:00 stays valid until 10:45 and is refetched after that.
		/// </summary>
		private static readonly TimeSpan TokenRefreshInterval = TimeSpan.FromMinutes(45);
		private readonly Dictionary<string, ServiceToken> serviceTokenCache;

		public ServiceTokenStore(IConnectionHealthChecker connectionHealthChecker)
		{
			this.connectionHealthChecker = connectionHealthChecker;
			this.serviceTokenCache = new Dictionary<string, ServiceToken>();
		}

		public void Clear()
		{
			this.serviceTokenCache.Clear();
		}

		public async Task<HttpRequestMessage> GetRequestMessageAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient)
		{
			var serviceToken = await GetServiceTokenAsync(tokenRequest, httpClient);
			// Callers receive null instead of a request when neither the cache nor the server
			// supplied a valid token.
			if (serviceToken == null)
			{
				return null;
			}

			var requestMessage = new HttpRequestMessage(serviceToken.Method, serviceToken.Url);
			// TryAddWithoutValidation adds the stored header value as is, without parsing its
			// format.
			requestMessage.Headers.TryAddWithoutValidation("authorization", serviceToken.Header);

			return requestMessage;
		}

		public virtual async Task<ServiceToken> GetServiceTokenAsync(ServiceTokenRequest tokenRequest, IHttpClient httpClient)
		{
			var serviceTokenFromCache = GetServiceTokenFromCache(tokenRequest);
			if (IsServiceTokenValid(serviceTokenFromCache))
			{
				return serviceTokenFromCache;
			}

			// When offline, an expired cached token is not returned; the result is null.
			if (!this.connectionHealthChecker.IsOnline)
			{
				return null;
			}

			var serviceTokenFromServer = await httpClient.PostAsync<ServiceToken>(tokenRequest.Url).InCaseOfErrorReturn(value: null);
			// The server token must pass the same checks as a cached one; an invalid token is
			// neither cached nor returned.
			if (IsServiceTokenValid(serviceTokenFromServer))
			{
				CacheServiceTokenIfEnabled(tokenRequest, serviceTokenFromServer);
				return serviceTokenFromServer;
			}

			return null;
		}

		public virtual ServiceToken GetServiceTokenFromCache(ServiceTokenRequest tokenRequest)
		{
			ServiceToken serviceTokenFromCache = null;

			if (tokenRequest.IsCacheable)
			{
				serviceTokenCache.TryGetValue(tokenRequest.Url, out serviceTokenFromCache);
			}

			return serviceTokenFromCache;
		}

		public virtual void CacheServiceTokenIfEnabled(ServiceTokenRequest tokenRequest, ServiceToken serviceToken)
		{
			if (tokenRequest.IsCacheable)
			{
				// Overwrites any earlier token stored for the same URL.
				this.serviceTokenCache[tokenRequest.Url] = serviceToken;
			}
		}

		public virtual bool IsServiceTokenValid(ServiceToken serviceToken)
		{
			return serviceToken != null
			       && !IsTokenExpired(serviceToken, TokenRefreshInterval)
			       && !String.IsNullOrEmpty(serviceToken.Header)
			       && !NetExtensions.IsInvalidUrl(serviceToken.Url);
		}

		public virtual bool IsTokenExpired(ServiceToken serviceToken, TimeSpan tokenRefreshInterval)
		{
			// Uses strict less-than, so a token exactly at the end of its interval still counts as
			// unexpired.
			return serviceToken.TimeStampUtc.Add(tokenRefreshInterval) < DateTime.UtcNow;
		}
	}
}
