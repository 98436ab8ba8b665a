/*
 * Extension methods that add headers, form fields, query values and body content to an
 * IFluentRequest chain, plus two helpers for reading responses. Each builder returns a request, so
 * calls can be chained. The conditional and IfNotNull variants return the request they were given,
 * untouched, when the flag is false or the content is null. AsStreamAsync awaits a request to get
 * its HttpResponseMessage and exposes the body as a stream. GetStringFromZippedStreamAsync checks
 * a zlib header on such a stream and inflates the rest into text.
 */
namespace JalleRio.Windows.Services.Fluent
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
    using JalleRio.Windows.Common.Utils;
    using System.Threading.Tasks;

    public static class FluentRequestExtensions
    {
        public static IFluentRequest<T> AcceptMimeType<T>(this IFluentRequest<T> request, string mimeType)
        {
            return request.WithHeader("Accept", mimeType);
        }

        public static IFluentRequest<T> WithConditionalFormData<T>(this IFluentRequest<T> request, bool condition, string key, string value)
        {
            // When the flag is false nothing is added, so callers can chain optional fields
            // without branching; the same holds for the JSON and query variants below.
            if (!condition)
            {
                return request;
            }

            return request.WithFormData(key, value);
        }

        public static IFluentRequest<T> WithConditionalJsonContent<T, TValue>(this IFluentRequest<T> request, bool condition, string key, TValue value)
        {
            if (!condition)
            {
                return request;
            }

            return request.WithJsonContent(key, value);
        }

        public static IFluentRequest<T> WithConditionalQuery<T>(this IFluentRequest<T> request, bool condition, string key, string value)
        {
            if (!condition)
            {
                return request;
            }

            return request.WithQuery(key, value);
        }

        public static IFluentRequest<T> WithStringContent<T>(this IFluentRequest<T> request, string content)
        {
            return request.WithContent(content.ToStringContent());
        }

        public static IFluentRequest<T> WithContent<T>(this IFluentRequest<T> request, byte[] content)
        {
            return request.WithContent(content.ToByteArrayContent());
        }

        public static IFluentRequest<T> WithContentIfNotNull<T>(this IFluentRequest<T> request, byte[] content)
        {
            if (content != null)
            {
                return request.WithContent(content);
            }

            return request;
        }

        public static IFluentRequest<T> WithContentIfNotNull<T>(this IFluentRequest<T> request, HttpContent content)
        {
            if (content != null)
            {
                return request.WithContent(content);
            }

            return request;
        }

        public static IFluentRequest<T> WithXLorvinoHeader<T>(this IFluentRequest<T> request)
        {
            return request.WithHeader("x_lorvino", "true");
        }

        /// <summary>
        /// With no argument, the Referer header is set to the fixed default site URL.
        /// </summary>
        public static IFluentRequest<T> WithReferer<T>(this IFluentRequest<T> request, string url = "https://lorvino.example")
        {
            return request.WithHeader("Referer", url);
        }

        public static IFluentRequest<T> WithGZippedContent<T>(this IFluentRequest<T> request, byte[] zippedContent)
        {
            // The bytes must already be gzip-compressed; nothing is compressed here, and the
            // headers only declare the encoding and the byte count.
            var content = zippedContent.ToByteArrayContent();
            content.Headers.ContentEncoding.Add("gzip");
            content.Headers.ContentLength = zippedContent.Length;
            request.WithContent(content);

            return request;
        }

        public static IFluentRequest<T> WithFormData<T>(this IFluentRequest<T> request, IDictionary<string, string> content)
        {
            // A null dictionary is an error, while an empty one adds nothing and returns the
            // request unchanged.
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            foreach (var pair in content)
            {
                // The result of each call is carried into the next one, so every pair is added to
                // the request that is finally returned.
                request = request.WithFormData(pair.Key, pair.Value);
            }

            return request;
        }
    
        /// <summary>
        /// The caller owns the stream; disposing it releases the response it was read from.
        /// </summary>
        public static async Task<Stream> AsStreamAsync(this IFluentRequest<HttpResponseMessage> request)
        {
            var response = await request;
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Inflates zlib data ("zipped", as in b64_zipped_xml_content) and reads it as UTF-8 text;
        /// the two-byte zlib header is skipped, the checksum at the end is not checked.
        /// </summary>
        public static async Task<string> GetStringFromZippedStreamAsync(this Stream zippedStream)
        {
            // The low four bits of the first zlib byte hold the compression method, and 8 means
            // deflate, so 0x78 & 0x0F = 8 passes. An empty stream gives -1, and -1 & 0x0F = 15
            // fails. A stream that ends after one byte fails the second ReadByte.
            var compressionMethod = zippedStream.ReadByte();
            if ((compressionMethod & 0x0F) != 8 || zippedStream.ReadByte() < 0)
            {
                throw new InvalidDataException("The stream is not zlib data");
            }

            // leaveOpen keeps the caller's stream open when the DeflateStream is disposed.
            // Disposing the reader disposes only the DeflateStream.
            using (var inflated = new DeflateStream(zippedStream, CompressionMode.Decompress, leaveOpen: true))
            using (var reader = new StreamReader(inflated))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}
