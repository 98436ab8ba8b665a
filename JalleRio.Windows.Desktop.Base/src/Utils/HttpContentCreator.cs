/*
 * Builds a form-url-encoded HTTP body from an object by reflection. All public instance properties
 * are written first, then all public instance fields, with each name/value pair encoded by
 * NetExtensions and joined with '&'.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    public class HttpContentCreator : IHttpContentCreator
    {
        public HttpContent CreateFormUrlEncodedContentFromObject<T>(T data)
        {
            var bytes = new List<byte>();

            // Members come from the compile-time type T, so members that exist only on a derived
            // runtime type are left out.
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // A separator is added only after some bytes exist. For example, properties A and
                // B give "A…&B…", with no leading '&'.
                if (bytes.Count != 0)
                {
                    bytes.Add((byte)'&');
                }

                bytes.AddRange(NetExtensions.EncodeValue(property.Name, property.GetValue(data)));
            }
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (bytes.Count != 0)
                {
                    bytes.Add((byte)'&');
                }

                bytes.AddRange(NetExtensions.EncodeValue(field.Name, field.GetValue(data)));
            }
            return NetExtensions.CreateFormUrlEncodedContent(bytes);
        }
    }
}
