/*
 * Extension helpers for CefGlue post data, requests, results and popups. Post bodies are flattened
 * by joining every element's bytes in element order. Request checks and header export read the
 * request directly, and ToJsonResponse wraps a serialized object as a JSON response. The popup
 * helper decides whether a popup target goes to the system's default URL handler, and in every
 * case marks the popup as handled so CEF opens no window of its own.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System;

    public static class CefExtensions
    {
        public static byte[] GetPostDataContent(this CefPostData postData)
        {
            // A null body or one with no elements yields null rather than an empty array.
            if (postData == null || postData.Count < 1)
            {
                return null;
            }

            // Elements with no bytes add nothing, so a body whose elements are all empty returns
            // an empty array here.
            return postData.GetElements().SelectMany(x => x.GetBytes()).ToArray();
        }

        public static byte[] GetFullPostDataContent(this CefPostData postData)
        {
            if (postData == null || postData.Count == 0)
            {
                return null;
            }

            // Total byte count over all elements; unlike GetPostDataContent, a body whose elements
            // are all empty returns null instead of an empty array.
            var size = postData.GetElements().Select(t => t.GetBytes().Length).Sum();
            if (size == 0)
            {
                return null;
            }

            IEnumerable<byte> postDataContent = null;
            // Concat only chains lazy sequences; the bytes are copied once, by the ToArray call
            // below.
            foreach (var postDataElement in postData.GetElements())
            {
                if (postDataContent == null)
                {
                    postDataContent = postDataElement.GetBytes();
                }
                else
                {
                    postDataContent = postDataContent.Concat(postDataElement.GetBytes());
                }
            }

            return postDataContent.ToArray();
        }

        public static bool IsGetRequest(this CefRequest request)
        {
            var method = request?.Method;
            if (string.IsNullOrEmpty(method))
            {
                return false;
            }

            // The comparison ignores case, so "GET" and "get" both match; a null request or a
            // missing method has already returned false.
            return string.Equals(method, "get", System.StringComparison.OrdinalIgnoreCase);
        }

        public static IDictionary<string, string> GetHeadersAsDictionary(this CefRequest request)
        {
            return request.GetHeaderMap().ToDictionary();
        }

        public static CefRequestResponse ToJsonResponse(this object result, ISerializationHelper serializationHelper)
        {
            var response = serializationHelper.Serialize(result).ToResponse();
            // Sets the MIME type on the wrapped response so the browser reads the body as JSON.
            response.Details.MimeType = "application/json";
            return response;
        }

        /// <summary>
        /// Open external url in default browser.
        /// </summary>
        /// <param name="e">the on before popup event args</param>
        /// <param name="canOpenUrl">a predicate if an url can be opened in a browser</param>
        public static void OpenPopupInExternalDefaultBrowser(this Xilium.CefGlue.WindowsForms.BeforePopupEventArgs e, Func<string, bool> canOpenUrl)
        {
            string url = e.TargetUrl;
            if (canOpenUrl(url))
            {
                if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                {
                    // An allowed target that is not a well-formed absolute URI, such as the
                    // relative "page.html", is swallowed without opening anything.
                    e.Handled = true;
                    return;
                }

                // Launched on the thread pool and not awaited, so the CEF callback returns at
                // once.
                Task.Run(() => Process.Start(url)).IgnoreAllErrors().Forget();
            }

            // Reached both when the predicate rejects the URL and after launching it.
            e.Handled = true;
        }
    }
}
