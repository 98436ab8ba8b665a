/*
 * Serves one CEF request end to end. ProcessRequest asks the loaders in OrderedResourceHandlers in
 * turn; the first loader that claims the request starts an async task. When that task finishes,
 * the result is stored as MIME type, headers, status and body, and callback.Continue is called.
 * CEF then calls GetResponseHeaders and ReadResponse, which stream ResponseData out in chunks.
 * RequestProcessStatus flags record the processed, header-read and body-read stages, and the data
 * is dropped once both reads are done. A set DisposeEvent sends new requests an empty body, and
 * processingTaskCount feeds IsProcessing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling
{
    public abstract class BaseCefResourceHandler : CefResourceHandler, IDisposable
    {
        /// <summary>
        /// Lookup ignores case, so "PNG" and "png" give the same type; an unmapped extension yields
        /// null, and then no MIME type is set on the response.
        /// </summary>
        private readonly static Dictionary<string, string> extensionToMimeTypeMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "css", "text/css" },
            { "js", "application/javascript" },
            { "json", "application/json" },
            { "png", "image/png" },
            { "jpg", "image/jpg" },
            { "abc", "application/octet-stream" },
            { "abcs", "application/octet-stream" },
            { "keg", "text/plain" },
            { "mp4", "video/mp4" }
        };

        /// <summary>
        /// Offset of the next body byte to write; it is never reset, so an instance streams one
        /// response body.
        /// </summary>
        private int readPosition;
        /// <summary>
        /// Raised during synchronous dispatch in ProcessRequest and again for each pending loader
        /// continuation; read and changed only through Interlocked.
        /// </summary>
        private long processingTaskCount;

        protected BaseCefResourceHandler()
        {
            DisposeEvent = new ManualResetEvent(false);
        }

        protected string MimeType { get; set; }

        protected NameValueCollection Headers { get; set; }

        protected HttpStatusCode StatusCode { get; set; }

        protected byte[] ResponseData { get; set; }

        protected ManualResetEvent DisposeEvent { get; set; }

        protected RequestProcessStatus RequestProcessStatus { get; set; }

        /// <summary>
        /// Order decides precedence: the first loader whose IsProcessingRequest returns true
        /// handles the request.
        /// </summary>
        protected abstract IResourceHandler[] OrderedResourceHandlers { get; }

        /// <summary>
        /// Needs both the header pass and the full body pass; ClearDataIfRead uses this to decide
        /// when to drop the data.
        /// </summary>
        public bool IsRequestResponseRead =>
            RequestProcessStatus.HasFlag(RequestProcessStatus.ResponseHeaderRead) &&
            RequestProcessStatus.HasFlag(RequestProcessStatus.ResponseRead);

        public bool IsProcessing => Interlocked.Read(ref processingTaskCount) > 0;

        public void SignalDisposeRequested()
        {
            DisposeEvent.Set();
        }

        /// <summary>
        /// WaitOne(0) polls without blocking; the event is manual-reset and nothing here resets it,
        /// so once signalled it stays true.
        /// </summary>
        public bool DisposeRequested => DisposeEvent.WaitOne(0);

        public virtual void Dispose()
        {
            var handlers = OrderedResourceHandlers;
            if (handlers != null)
            {
                handlers.DisposeAll();
            }

            ClearResponseData();
        }

        protected void ClearResponseData()
        {
            Headers?.Clear();
            ResponseData = null;
        }

        /// <summary>
        /// Cookies are neither sent with nor stored from these responses.
        /// </summary>
        protected override bool CanGetCookie(CefCookie cookie)
        {
            return false;
        }

        protected override bool CanSetCookie(CefCookie cookie)
        {
            return false;
        }

        protected override void Cancel()
        {
        }

        /// <summary>
        /// Every path returns true, so CEF always waits for callback.Continue. The counter covers
        /// only this synchronous part and is lowered in the finally block. The dispose check runs
        /// before the loop and again before each loader.
        /// </summary>
        protected override bool ProcessRequest(CefRequest request, CefCallback callback)
        {
            try
            {
                Interlocked.Increment(ref processingTaskCount);

                if (DisposeEvent.WaitOne(0))
                {
                    return StopRequestProcessing(request, callback);
                }

                var url = request.Url;
                foreach (var handler in OrderedResourceHandlers)
                {
                    if (DisposeEvent.WaitOne(0))
                    {
                        return StopRequestProcessing(request, callback);
                    }

                    // Later loaders are not consulted once one claims the request, even if its
                    // task then fails.
                    if (handler.IsProcessingRequest(request))
                    {
                        // When the handler gives no task, the request completes at once with an
                        // empty body.
                        if (!ProcessRequest(handler, request, callback))
                        {
                            DontHandleRequest(request, callback);
                        }

                        return true;
                    }
                }

                // No loader claimed the request: an empty body is marked processed, and StatusCode
                // keeps its default of 0 unless set earlier.
                DontHandleRequest(request, callback);
                return true;
            }
            finally
            {
                Interlocked.Decrement(ref processingTaskCount);
            }
        }

        /// <summary>
        /// A null loader result leaves every field as it was. The MIME type falls back to the URL
        /// extension when the loader gave none.
        /// </summary>
        private void HandleRequest(CefRequest request, IResourceHandler handler, CefRequestResponse response, string url)
        {
            if (response != null)
            {
                MimeType = response.Details.MimeType ?? GetMimeType(url);
                Headers = response.Headers;
                StatusCode = response.Details.StatusCode;
                ResponseData = response.ResponseData;

                PostResponseProcessing(request, response);
            }
        }

        /// <summary>
        /// Hook for subclasses; it runs after the fields are filled and before the Processed flag
        /// is set and CEF is resumed.
        /// </summary>
        protected virtual void PostResponseProcessing(CefRequest request, CefRequestResponse response)
        {
        }

        private bool FilterDebugLog(string url) => url.EndsWith("/log/");

        /// <summary>
        /// Returns false only when the loader gives a null task or throws synchronously; the caller
        /// then answers with an empty body. The second counter increment is released only in the
        /// continuation, so IsProcessing stays true until the loader finishes.
        /// </summary>
        private bool ProcessRequest(IResourceHandler handler, CefRequest request, CefCallback callback)
        {
            try
            {
                var task = handler.ProcessRequestAsync(request);
                if (task != null)
                {
                    var url = request.Url;
                    FilterDebugLog(url);

                    Interlocked.Increment(ref processingTaskCount);
                    RequestProcessStatus |= RequestProcessStatus.Processing;
                    task.ContinueWith(
                        t =>
                        {
                            try
                            {
                                // A faulted or canceled task gives an empty body; MIME type,
                                // headers and status keep their earlier values.
                                if (t.IsFaulted)
                                {
                                    ResponseData = new byte[] { };
                                }
                                else if (t.IsCanceled)
                                {
                                    ResponseData = new byte[] { };
                                }
                                else
                                {
                                    HandleRequest(request, handler, t.Result, url);
                                }

                                // Processed must be set before Continue, because CEF reads headers
                                // next and GetResponseHeaders returns no data until this flag is
                                // present.
                                RequestProcessStatus |= RequestProcessStatus.Processed;
                                callback?.Continue();
                            }
                            catch
                            {
                                // ignored
                            }
                            finally
                            {
                                Interlocked.Decrement(ref processingTaskCount);
                            }
                        }).Forget();
                    return true;
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        private bool StopRequestProcessing(CefRequest request, CefCallback callback)
        {
            DontHandleRequest(request, callback);
            return true;
        }

        /// <summary>
        /// Ends a request with an empty body and resumes CEF at once; used for dispose requests,
        /// unclaimed requests and loaders that give no task.
        /// </summary>
        private void DontHandleRequest(CefRequest request, CefCallback callback)
        {
            ResponseData = new byte[] { };
            RequestProcessStatus |= RequestProcessStatus.Processed;
            callback?.Continue();
        }

        /// <summary>
        /// Until processing is done, the length is reported as -1 (unknown) and nothing else is
        /// filled in.
        /// </summary>
        protected override void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl)
        {
            if (!RequestProcessStatus.HasFlag(RequestProcessStatus.Processed))
            {
                responseLength = -1;
                redirectUrl = null;
                return;
            }

            if (!string.IsNullOrEmpty(MimeType))
            {
                response.MimeType = MimeType;
            }

            response.Status = (int)StatusCode;

            // The status text differs for a null body, an empty body and a body with data; the
            // numeric status comes from StatusCode in each case.
            if (ResponseData == null || ResponseData.Length == 0)
            {
                response.StatusText = ResponseData == null ? "OK, missed" : "Ok, hacked, but empty";
            }
            else
            {
                response.StatusText = "OK, hacked";
            }

            // A null header collection is sent as an empty map.
            response.SetHeaderMap(Headers ?? new NameValueCollection());
            // The length equals the byte count, e.g. 5000 for a 5000-byte body; a null body
            // reports 0.
            responseLength = ResponseData?.Length ?? 0;
            redirectUrl = null;

            RequestProcessStatus |= RequestProcessStatus.ResponseHeaderRead;
            ClearDataIfRead();
        }

        /// <summary>
        /// CEF calls this repeatedly. Returning true with zero bytes before processing is done, and
        /// false once nothing remains, marks the end of the body.
        /// </summary>
        protected override bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback)
        {
            if (!RequestProcessStatus.HasFlag(RequestProcessStatus.Processed))
            {
                bytesRead = 0;
                return true;
            }

            try
            {
                if (bytesToRead == 0 || ResponseData == null || readPosition >= ResponseData.Length)
                {
                    bytesRead = 0;
                    return false;
                }

                // Example: with a 5000-byte body and 4096 requested, the first call writes 4096
                // bytes and the second writes 904. The finally block then sets ResponseRead and
                // clears the data, so a third call sees null and returns false.
                var count = Math.Min(bytesToRead, ResponseData.Length - readPosition);
                response.Write(ResponseData, readPosition, count);
                readPosition += count;
                bytesRead = count;
                return true;
            }
            finally
            {
                // A lifted comparison with a null ResponseData is false, so nothing is set again
                // after clearing. An empty array marks the body read on the first call (0 >= 0).
                if (readPosition >= ResponseData?.Length)
                {
                    RequestProcessStatus |= RequestProcessStatus.ResponseRead;

                    ClearDataIfRead();
                }
            }
        }

        protected void ClearDataIfRead()
        {
            if (IsRequestResponseRead)
            {
                ClearResponseData();
            }
        }

        /// <summary>
        /// For an absolute URL whose path ends in "/main.js?v=2", the path gives ".js", then "js",
        /// then "application/javascript". A relative "a/main.js?v=2" makes the Uri constructor
        /// throw, so the fallback takes the text after the last dot, "js?v=2", which is unmapped
        /// and gives null. A URL with no dot yields the whole URL as its extension.
        /// </summary>
        protected string GetMimeType(string url)
        {
            string mimeType;
            string extension;
            try
            {
                extension = Path.GetExtension(new Uri(url).AbsolutePath);
                extension = extension?.Length > 0 ? extension.Substring(1) : url.Substring(url.LastIndexOf('.') + 1);
            }
            catch (Exception)
            {
                extension = url.Substring(url.LastIndexOf('.') + 1);
            }

            extensionToMimeTypeMapping.TryGetValue(extension, out mimeType);
            return mimeType;
        }
    }
}
