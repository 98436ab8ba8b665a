// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// Request interception: the handler bases that the project subclasses, and the request, post data
// and response as plain carriers that hold and return what was set. Nothing goes to a network.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace Xilium.CefGlue
{
    public abstract class CefRequestHandler
    {
        /// <summary>
        /// Null: the request is not intercepted and takes the default network load.
        /// </summary>
        protected virtual CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
        {
            return null;
        }
    }

    public abstract class CefResourceHandler
    {
        protected abstract bool ProcessRequest(CefRequest request, CefCallback callback);

        protected abstract void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl);

        protected abstract bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback);

        protected abstract bool CanGetCookie(CefCookie cookie);

        protected abstract bool CanSetCookie(CefCookie cookie);

        protected abstract void Cancel();
    }

    public abstract class CefSchemeHandlerFactory
    {
        protected abstract CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request);
    }

    /// <summary>
    /// Tells Chromium that an asynchronous step finished; virtual so that a caller's test can watch it.
    /// </summary>
    public class CefCallback
    {
        public virtual void Continue()
        {
        }
    }

    public class CefCookie
    {
    }

    public class CefRequest
    {
        private NameValueCollection headers = new NameValueCollection();

        public string Url { get; set; }
        public string Method { get; set; }
        public CefPostData PostData { get; set; }

        public NameValueCollection GetHeaderMap()
        {
            return new NameValueCollection(this.headers);
        }

        public void SetHeaderMap(NameValueCollection headers)
        {
            this.headers = new NameValueCollection(headers);
        }
    }

    public class CefPostData
    {
        private readonly List<CefPostDataElement> elements = new List<CefPostDataElement>();

        public int Count
        {
            get { return this.elements.Count; }
        }

        public CefPostDataElement[] GetElements()
        {
            return this.elements.ToArray();
        }

        public void Add(CefPostDataElement element)
        {
            this.elements.Add(element);
        }
    }

    /// <summary>
    /// Either bytes or a file path, whichever was set last.
    /// </summary>
    public class CefPostDataElement
    {
        private byte[] bytes = new byte[0];
        private string file;

        public CefPostDataElementType ElementType { get; private set; }

        public byte[] GetBytes()
        {
            return this.bytes;
        }

        public string GetFile()
        {
            return this.file;
        }

        public void SetToBytes(byte[] bytes)
        {
            this.bytes = bytes;
            this.file = null;
            this.ElementType = CefPostDataElementType.Bytes;
        }

        public void SetToFile(string fileName)
        {
            this.file = fileName;
            this.bytes = new byte[0];
            this.ElementType = CefPostDataElementType.File;
        }
    }

    public enum CefPostDataElementType
    {
        Empty,
        Bytes,
        File
    }

    public class CefResponse
    {
        private NameValueCollection headers = new NameValueCollection();

        public string MimeType { get; set; }
        public int Status { get; set; }
        public string StatusText { get; set; }

        public NameValueCollection GetHeaderMap()
        {
            return new NameValueCollection(this.headers);
        }

        public void SetHeaderMap(NameValueCollection headers)
        {
            this.headers = new NameValueCollection(headers);
        }
    }
}
