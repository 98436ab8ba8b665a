/*
 * HTTP and URL helpers. They pull the last path segment from a URL, validate and rewrite Uris
 * (appending a query, swapping the scheme, stripping the query) and build HttpContent bodies. Form
 * bodies are assembled by hand: ToFormUrlEncodedContent joins the bytes of each pair from
 * EncodeValue with '&'. EncodeValue URL-encodes the name and value through SerializeValue, and
 * CreateFormUrlEncodedContent wraps the bytes with the form content type. Null or empty inputs to
 * the content builders give empty bodies instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Common.Utils
{
    public static class NetExtensions
    {
        public static string GetLastUrlSegment(this string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            // Trailing slashes are trimmed first, so "a/b/c/" gives "c" rather than an empty
            // segment. A string made only of slashes becomes empty and returns null.
            url = url.TrimEnd('/');

            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            var index = url.LastIndexOf("/");
            // A string with no slash, such as "abc", has no segment and returns null.
            if (index < 0)
            {
                return null;
            }

            return url.Substring(index + 1, url.Length - index - 1);
        }

        public static bool IsInvalidUrl(this string url)
        {
            // Relative URLs count as valid as long as they are well formed.
            return string.IsNullOrEmpty(url) || !Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute);
        }

        [DebuggerStepThrough]
        public static StringContent ToStringContent(this string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                // StringContent defaults to UTF-8 and text/plain.
                return new StringContent(string.Empty);
            }
            return new StringContent(content);
        }

        public static StringContent ToJsonStringContent(this Dictionary<string, Object> parameters,
            ISerializationHelper serializationHelper)
        {
            var encoding = Encoding.UTF8;
            var mediaType = MimeTypes.ApplicationJson;
            if (parameters == null)
            {
                parameters = new Dictionary<string, Object>();
            }

            // A null dictionary is serialized as an empty one, and the body is labelled
            // application/json with UTF-8.
            return new StringContent(serializationHelper.Serialize(parameters), encoding, mediaType);
        }

        public static HttpContent ToFormUrlEncodedContent(this IDictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }

            var bytes = new List<byte>();

            foreach (var param in parameters)
            {
                if (bytes.Count > 0)
                {
                    bytes.Add((byte)'&');
                }

                // For {a: "x y", b: "1&2"} the body becomes a=x+y&b=1%262. Pairs follow the
                // dictionary's enumeration order.
                bytes.AddRange(EncodeValue(param.Key, param.Value));
            }

            return CreateFormUrlEncodedContent(bytes);
        }

        public static ByteArrayContent ToByteArrayContent(this byte[] content)
        {
            if (content == null)
            {
                return new ByteArrayContent(new byte[] {});
            }
            return new ByteArrayContent(content);
        }

        public static string ToQueryString(this Dictionary<string, string> queryParameters)
        {
            // FormUrlEncodedContent does the encoding, and the result is read synchronously. A
            // null dictionary would throw here, which AppendQuery guards against.
            return new FormUrlEncodedContent(queryParameters).ReadAsStringAsync().Result;
        }

        public static Uri AppendQuery(this Uri uri, Dictionary<string, string> queryParameters)
        {
            if (uri == null || queryParameters == null || queryParameters.Count == 0)
            {
                return uri;
            }

            var queryString = ToQueryString(queryParameters);
            var uriBuilder = new UriBuilder(uri);
            if (!string.IsNullOrEmpty(uriBuilder.Query))
            {
                uriBuilder.Query = uriBuilder.Query.Substring(1) + "&" + queryString;
            }
            else
            {
                uriBuilder.Query = queryString;
            }

            return uriBuilder.Uri;
        }

        public static Uri WithHttpsScheme(this Uri uri)
        {
            const string httpsScheme = "https";
            return uri.WithScheme(httpsScheme);
        }

        public static Uri WithScheme(this Uri uri, string scheme)
        {
            if (uri.Scheme == scheme)
            {
                return uri;
            }

            var uriBuilder = new UriBuilder(uri)
            {
                Scheme = scheme,
                Port = -1
            };
            return uriBuilder.Uri;
        }

        public static HttpContent CreateFormUrlEncodedContent(IEnumerable<byte> bytes)
        {
            var content = new ByteArrayContent(bytes.ToArray());
            content.Headers.ContentType = new MediaTypeHeaderValue(FormUrlEncodedContentType);
            return content;
        }

        public static byte[] EncodeValue(string name, object value)
        {
            // A null value becomes an empty string and encodes as "name=". A null name has no
            // bytes, so the pair starts with '='.
            var valueStr = (value ?? "").ToString();
            var result = new List<byte>();

            var nameBytes = SerializeValue(name);
            if (nameBytes != null)
            {
                result.AddRange(nameBytes);
            }

            result.Add((byte)'=');

            var valueBytes = SerializeValue(valueStr);
            result.AddRange(valueBytes);

            return result.ToArray();
        }

        private static byte[] SerializeValue(string value)
        {
            if (value == null)
            {
                return null;
            }

            // The Replace makes spaces appear as '+'. The encoded text is then plain ASCII, so its
            // UTF-8 bytes map to it one to one.
            value = WebUtility.UrlEncode(value).Replace("%20", "+");
            return Encoding.UTF8.GetBytes(value);
        }


        private const string FormUrlEncodedContentType = "application/x-www-form-urlencoded";

        public static string GetUrlWithoutQueryParameters(this HttpRequestMessage request)
        {
            if (request == null)
            {
                return null;
            }

            // A null RequestUri passes on to the Uri overload, which returns null for it.
            return request.RequestUri.GetUrlWithoutQueryParameters();
        }

        public static string GetUrlWithoutQueryParameters(this Uri uri)
        {
            const UriComponents componentToRemove = UriComponents.Port |
                                                                   UriComponents.Path |
                                                                   UriComponents.Scheme |
                                                                   UriComponents.Host;
            return uri?.GetComponents(componentToRemove, UriFormat.Unescaped);
        }
    }
}
