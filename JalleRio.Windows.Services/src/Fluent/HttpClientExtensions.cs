/*
 * Verb shortcuts over IHttpClient that turn GET, POST, PUT and DELETE into SendAsync calls, plus
 * helpers for service-token sends. Overloads taking urlParameters build the URL with string.Format
 * and forward to the plain overload. The non-generic POST, PUT and DELETE forms ask for a bool
 * result.
 */
namespace JalleRio.Windows.Services.Fluent
{
    using System.Net.Http;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;

    public static class HttpClientExtensions
    {
        public static IFluentRequest<T> GetAsync<T>(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<T>(HttpMethod.Get, url);
        }

        /// <summary>
        /// C# prefers the non-params overload when no extra arguments are given, so
        /// GetAsync&lt;T&gt;("a{b}") is sent as is, while GetAsync&lt;T&gt;("users/{0}", 42)
        /// becomes "users/42". Literal braces must be doubled once arguments are passed, or Format
        /// throws.
        /// </summary>
        public static IFluentRequest<T> GetAsync<T>(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return GetAsync<T>(httpClient, string.Format(url, urlParameters));
        }

        /// <summary>
        /// The bool type argument is used where the call does not read a body model.
        /// </summary>
        public static IFluentRequest<bool> PostAsync(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<bool>(HttpMethod.Post, url);
        }

        public static IFluentRequest<bool> PostAsync(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return PostAsync(httpClient, string.Format(url, urlParameters));
        }

        public static IFluentRequest<T> PostAsync<T>(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<T>(HttpMethod.Post, url);
        }

        public static IFluentRequest<T> PostAsync<T>(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return PostAsync<T>(httpClient, string.Format(url, urlParameters));
        }

        public static IFluentRequest<T> PutAsync<T>(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<T>(HttpMethod.Put, url);
        }

        public static IFluentRequest<bool> PutAsync(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<bool>(HttpMethod.Put, url);
        }

        public static IFluentRequest<bool> PutAsync(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return PutAsync(httpClient, string.Format(url, urlParameters));
        }

        public static IFluentRequest<T> PutAsync<T>(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return PutAsync<T>(httpClient, string.Format(url, urlParameters));
        }

        public static IFluentRequest<bool> DeleteAsync(this IHttpClient httpClient, string url)
        {
            return httpClient.SendAsync<bool>(HttpMethod.Delete, url);
        }

        public static IFluentRequest<bool> DeleteAsync(this IHttpClient httpClient, string url, params object[] urlParameters)
        {
            return DeleteAsync(httpClient, string.Format(url, urlParameters));
        }

        /// <summary>
        /// Delegates to the IHttpClient's own token method with a bool result.
        /// </summary>
        public static IFluentRequest<bool> SendTokenRequestAsync(this IHttpClient httpClient, ServiceTokenRequest tokenRequest)
        {
            return httpClient.SendTokenRequestAsync<bool>(tokenRequest);
        }

        public static IFluentRequest<T> SendRequestAsync<T>(this IHttpClient httpClient, EditorServiceToken serviceToken)
        {
            // The header value is copied verbatim from the token, and the method and URL come from
            // the token rather than the caller.
            return httpClient.SendAsync<T>(serviceToken.Method, serviceToken.Url).WithHeader("authorization", serviceToken.Header);
        }
    }
}
