/*
 * Base for the loaders that BaseCefResourceHandler asks in order. Each subclass decides which
 * requests it claims and builds a response asynchronously. Shared helpers read POST bodies as
 * UTF-8 form data, parse query strings, build empty, "{}" or "[]" bodies and pick out an uploaded
 * file path. The descriptor passed to SetLorvinoDescriptor is kept for subclasses to use.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Caliburn.Micro;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public abstract class BaseResourceLoader : IResourceHandler
    {
        public LorvinoDescriptor LorvinoDescriptor { get; private set; }

        public abstract bool IsProcessingRequest(CefRequest request);

        public abstract Task<CefRequestResponse> ProcessRequestAsync(CefRequest request);

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// A missing body gives an empty collection; otherwise HttpUtility.ParseQueryString
        /// URL-decodes names and values.
        /// </summary>
        protected NameValueCollection GetFormData(CefPostData postData)
        {
            var content = GetPostDataContentAsString(postData);
            if (content == null)
            {
                return new NameValueCollection();
            }

            return HttpUtility.ParseQueryString(content);
        }

        /// <summary>
        /// Repeated fields come through the NameValueCollection indexer as one comma-joined string,
        /// so "a=1&amp;a=2" gives "1,2". An entry without "=" lands under a null key and is
        /// skipped.
        /// </summary>
        protected IDictionary<string, string> GetFormDataAsDictionary(CefPostData postData)
        {
            var formData = GetFormData(postData);
            if (formData == null)
            {
                return new Dictionary<string, string>();
            }

            var result = new Dictionary<string, string>();
            foreach (string key in formData)
            {
                if (key != null && !result.ContainsKey(key))
                {
                    result.Add(key, formData[key]);
                }
            }
            return result;
        }

        protected byte[] GetPostDataContent(CefPostData postData)
        {
            return postData.GetPostDataContent();
        }

        /// <summary>
        /// Bytes are decoded as UTF-8; null content stays null, so GetFormData can tell a missing
        /// body from an empty one.
        /// </summary>
        protected string GetPostDataContentAsString(CefPostData postData)
        {
            var content = GetPostDataContent(postData);
            if (content == null)
            {
                return null;
            }

            return System.Text.Encoding.UTF8.GetString(content);
        }

        protected string GetQueryStringValue(string url, string key)
        {
            var queryStringCollection = GetQueryValues(url);
            return queryStringCollection[key];
        }

        /// <summary>
        /// Well-formed absolute URLs use Uri.Query, whose leading '?' ParseQueryString skips. Other
        /// strings are cut at their last '?'.
        /// </summary>
        public NameValueCollection GetQueryValues(string url)
        {
            NameValueCollection nameValueCollection = null;
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                // ParseQueryString decodes once, and the values are not decoded again; "%2520"
                // ends up as "%20".
                nameValueCollection = HttpUtility.ParseQueryString(new Uri(url).Query);
            }
            else
            {
                int queryIndex = url.LastIndexOf('?');
                // "a?b?c=1" parses "?c=1". Without any '?', the whole string is parsed, so
                // "page.html" comes back as a value under a null key.
                var query = queryIndex == -1 ? url : url.Substring(queryIndex);
                nameValueCollection = HttpUtility.ParseQueryString(query);
            }

            return nameValueCollection;
        }

        protected Task<CefRequestResponse> GetEmptyResponseAsync()
        {
            return Task.FromResult(GetEmptyResponse());
        }

        protected CefRequestResponse GetEmptyResponse()
        {
            return new CefRequestResponse(new byte[] { });
        }

        protected CefRequestResponse GetEmptyJsonResponse()
        {
            return new CefRequestResponse(System.Text.Encoding.UTF8.GetBytes("{}"));
        }

        protected CefRequestResponse GetEmptyJsonArrayResponse()
        {
            return new CefRequestResponse(System.Text.Encoding.UTF8.GetBytes("[]"));
        }

        public virtual void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            LorvinoDescriptor = lorvinoDescriptor;
        }

        /// <summary>
        /// No URL counts as valid for online operation unless a subclass overrides this.
        /// </summary>
        public virtual bool IsUrlValidForOnlineOperation(string url) => false;

        /// <summary>
        /// Keys are compared with ==, so case must match exactly, unlike a case-insensitive
        /// indexer; returns null when the key is absent.
        /// </summary>
        protected string GetValueOrDefault(NameValueCollection formData, string variableName)
        {
            return formData.AllKeys.Where(key => key == variableName).Select(key => formData[key]).FirstOrDefault();
        }

        /// <summary>
        /// Returns the path of the first file element in the POST body, or null when there is no
        /// body, no element list or no file element.
        /// </summary>
        protected static string GetFilePath(CefRequest request)
        {
            var cefPostData = request.PostData;
            if (cefPostData == null)
            {
                return null;
            }

            var elements = cefPostData.GetElements();
            if (elements == null)
            {
                return null;
            }

            var fileElement = elements.FirstOrDefault(p => p.ElementType == CefPostDataElementType.File);
            if (fileElement == null)
            {
                return null;
            }

            return fileElement.GetFile();
        }

        /// <summary>
        /// Queues the action on the UI thread through Caliburn.Micro and returns without waiting
        /// for it to run.
        /// </summary>
        public virtual void ExecuteOnUIThreadAsync(Action action)
        {
            Execute.OnUIThreadAsync(action);
        }
    }
}
