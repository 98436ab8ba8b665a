/*
 * Posts one media file as multipart content to the upload URL from an upload-init result and
 * returns the parsed upload result wrapped in a ServiceRequestResult. Awaiting the instance starts
 * UploadAsync through GetAwaiter. Send progress comes from a ProgressMessageHandler event. The
 * subscription lasts only while the upload runs, and events are filtered to the request carrying
 * this file. Failures inside the upload are reported to the optional observer and turned into an
 * empty result instead of an exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Handlers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Services.Adapters;

namespace JalleRio.Windows.Services.Fluent
{
    public class FluentFileUploadRequest : IFluentFileUploadRequest
    {
        /// <summary>
        /// Static and shared by every instance; only a JSON formatter is available, so a body of
        /// another media type makes ReadAsAsync throw and ends in the catch.
        /// </summary>
        private static MediaTypeFormatterCollection DefaultFormatterForUploadResultParsing { get; } = new MediaTypeFormatterCollection(new[] { new JsonMediaTypeFormatter() });
        
        private readonly IFileManager fileManager;
        private readonly IMediaUploadUtility mediaUploadUtility;
        private readonly IHttpClientAdapter httpClient;
        private readonly ProgressMessageHandler progressMessageHandler;
        private readonly MediaUploadFile fileToUpload;
        private readonly MediaUploadInitResult uploadToken;
        private readonly IObserver<UploadProgress> progressObserver;
        private readonly CancellationToken cancellationToken;

        public FluentFileUploadRequest(IFileManager fileManager, IMediaUploadUtility mediaUploadUtility, IHttpClientAdapter httpClient,
            ProgressMessageHandler progressMessageHandler, MediaUploadFile fileToUpload, MediaUploadInitResult uploadToken,
            CancellationToken cancellationToken, IObserver<UploadProgress> progressObserver)
        {
            this.fileManager = fileManager;
            this.mediaUploadUtility = mediaUploadUtility;
            this.httpClient = httpClient;
            this.progressMessageHandler = progressMessageHandler;
            this.fileToUpload = fileToUpload;
            this.uploadToken = uploadToken;
            this.progressObserver = progressObserver;
            this.cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Every await calls this again, so awaiting the same instance twice starts two separate
        /// uploads.
        /// </summary>
        public TaskAwaiter<ServiceRequestResult<FileUploadResult>> GetAwaiter()
        {
            return UploadAsync().GetAwaiter();
        }

        public virtual async Task<ServiceRequestResult<FileUploadResult>> UploadAsync()
        {
            try
            {
                SubscribeToUploadProgressIfNeeded();

                using (var uploadMultipartContent = mediaUploadUtility.CreateMediaUploadData(fileToUpload, uploadToken))
                using (var requestMessage = new TrackableHttpRequestMessage(HttpMethod.Post, uploadToken.UploadUrl, fileToUpload) {Content = uploadMultipartContent})
                {
                    // ResponseContentRead buffers the whole body before returning, which lets the
                    // content be read twice below.
                    HttpResponseMessage response = await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, cancellationToken);

                    // Throwing here sends a non-success status down the same path as transport
                    // errors: the observer gets OnError and the caller gets an empty result.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new EnsureSuccessStatusCodeException(response.StatusCode);
                    }

                    string responseAsString = await response.Content.ReadAsStringAsync();

                    FileUploadResult result = await response.Content.ReadAsAsync<FileUploadResult>(DefaultFormatterForUploadResultParsing);

                    // Completion is signalled only after parsing succeeds; a parse failure
                    // produces OnError instead.
                    progressObserver?.OnCompleted();

                    return result.ToServiceRequestResult(responseAsString);
                }
            }
            catch (Exception exc)
            {
                progressObserver?.OnError(exc);
                // The caller gets a default-constructed result rather than the exception; only the
                // observer sees exc.
                return new ServiceRequestResult<FileUploadResult>();
            }
            finally
            {
                // Runs on every exit path, so the handler stops holding a reference to this
                // instance once the upload ends.
                UnsubscribeFromUploadProgressIfNeeded();
            }
        }

        public virtual void SubscribeToUploadProgressIfNeeded()
        {
            if (progressObserver != null)
            {
                // This receives events for any request sent through the handler, which is why
                // HttpSendProgress filters them.
                progressMessageHandler.HttpSendProgress += HttpSendProgress;
            }
        }

        public virtual void UnsubscribeFromUploadProgressIfNeeded()
        {
            if (progressObserver != null)
            {
                progressMessageHandler.HttpSendProgress -= HttpSendProgress;
            }
        }

        public void HttpSendProgress(object sender, HttpProgressEventArgs e)
        {
            // Only a TrackableHttpRequestMessage carries a file to match against; other senders
            // are ignored.
            if (!(sender is TrackableHttpRequestMessage message))
            {
                return;
            }

            // Comparing the request's file with fileToUpload means concurrent uploads through one
            // handler each report only their own progress. progressObserver is non-null here
            // because the handler is subscribed only when it is set.
            if (message.UploadFile == fileToUpload)
            {
                progressObserver.OnNext(new UploadProgress(e.TotalBytes, e.BytesTransferred, e.ProgressPercentage));
            }
        }
    }
}
