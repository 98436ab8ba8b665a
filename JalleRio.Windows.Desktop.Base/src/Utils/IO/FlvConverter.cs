/*
 * Converts a local FLV file to MP4 through a remote conversion service and returns the converted
 * media URL. The file is uploaded with a force_conversion flag to obtain a conversion token. That
 * token starts the conversion and yields a status token, which is polled once per second until the
 * job reports Finished or a size-based timeout passes. The finish call then receives the sorted
 * JSON results as parameters, and the first returned media entry is the result. The steps log
 * errors and return null, and each later step returns null when given null, so a failure shows up
 * as a null result.
 */
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.Tokens;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Core.Interfaces.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    public class FlvConverter : IFlvConverter
    {
        /// <summary>
        /// Pause after each status poll, including the poll that finds the job finished, so every
        /// successful wait lasts at least this long.
        /// </summary>
        private readonly static int CONVERSION_WAITING_TIME_IN_MILLISECONDS = 1000;
        /// <summary>
        /// Progress is reported as step index CONVERSION_STEPS_COUNT - 2 (0) for the upload and
        /// CONVERSION_STEPS_COUNT - 1 (1) for the conversion, out of this total.
        /// </summary>
        private readonly static int CONVERSION_STEPS_COUNT = 2;
        private readonly static int MINIMUM_CONVERSION_SPEED_IN_BYTE_PER_SECOND = 25000;// 25KB/s
        private readonly static int MINIMUM_CONVERSION_TIME_IN_SECOUNDS = 5;
        private readonly static string FINISH_PARAMS = "results={0}&editorversion=2";

        private readonly IFileManager fileManager;
        private readonly IMediaUploader mediaUploader;
        private readonly IConversionService conversionService;
        private readonly IStructuredLogging structuredLogging;

        public FlvConverter(IFileManager fileManager, IConversionService conversionService, IStructuredLogging structuredLogging,
            IMediaUploader mediaUploader)
        {
            this.fileManager = fileManager;
            this.conversionService = conversionService;
            this.structuredLogging = structuredLogging;
            this.mediaUploader = mediaUploader;
        }

        /// <summary>
        /// Builds the upload descriptor from the file on disk and runs the whole chain; returns
        /// null when any step yields no result.
        /// </summary>
        public async Task<string> ConvertToMp4Async(string flvLocalPath, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            MediaUploadFile file = CreateUploadFile(flvLocalPath);
            MediaUploadResult uploadResult = await UploadFlvWithConversionAsync(file, cancellationToken, progressObserver);
            return uploadResult?.MediaUrl;
        }

        public async Task<MediaUploadResult> UploadFlvWithConversionAsync(MediaUploadFile uploadFile, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            // Wraps the caller's observer so raw upload progress is reported as the first of the
            // two steps.
            var uploadProgressObserver = Observer.Create<double>((progress) =>
            {
                progressObserver.NotifyProgress(progress, CONVERSION_STEPS_COUNT - 2, CONVERSION_STEPS_COUNT);
            });
            // The token is null if the upload threw MediaUploadException; the following calls then
            // pass null through without contacting the service.
            var conversionToken = await UploadWithForceConversionFlagAsync(uploadFile, cancellationToken, uploadProgressObserver);

            var conversionInitToken = await StartConversionAsync(conversionToken);
            var conversionProgressObserver = Observer.Create<double>((progress) =>
            {
                progressObserver.NotifyProgress(progress, CONVERSION_STEPS_COUNT - 1, CONVERSION_STEPS_COUNT);
            });

            // Integer division truncates: a 1,000,000-byte file gets 1,000,000 / 25000 + 5 = 45
            // seconds, and any file under 25000 bytes gets the 5-second minimum.
            long timeoutInSeconds = (uploadFile.Size / MINIMUM_CONVERSION_SPEED_IN_BYTE_PER_SECOND) + MINIMUM_CONVERSION_TIME_IN_SECOUNDS;
            var body = await WaitForConversionFinishedAsync(conversionInitToken, timeoutInSeconds, cancellationToken, conversionProgressObserver);
            var result = await FinishConversionAsync(body);
            var uploadResult = FetchUploadResultFromConversionResult(result);

            // Success is logged only when a media entry was actually obtained.
            if (uploadResult != null)
            {
                structuredLogging.Log(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User);
            }

            return uploadResult;
        }

        /// <summary>
        /// Only MediaUploadException is caught and turned into a null token; cancellation and other
        /// exceptions propagate to the caller.
        /// </summary>
        public virtual async Task<MediaConversionToken> UploadWithForceConversionFlagAsync(MediaUploadFile uploadFile, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            MediaConversionToken conversionToken = null;
            // Cancellation is checked before the upload begins, so an already cancelled token
            // throws here rather than returning null.
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                var uploadProgressObserver = Observer.Create<UploadProgress>((progress) =>
                {
                    progressObserver.OnNext(progress.ProgressValue);
                });
                // The extra key/value pair force_conversion = 1 is handed to the uploader
                // alongside the file.
                var uploadResult = await mediaUploader.UploadMediaWithConversionAsync(uploadFile, cancellationToken, uploadProgressObserver, new KeyValuePair<string, object>("force_conversion", 1));
                conversionToken = uploadResult.Content.ConversionToken;
            }
            catch (MediaUploadException)
            {
                structuredLogging.CreateLogEntry(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User)
                    .LogError("Upload failed.");
            }

            return conversionToken;
        }

        public virtual async Task<MediaConversionToken> StartConversionAsync(MediaConversionToken conversionToken)
        {
            if (conversionToken == null)
            {
                return null;
            }

            var conversionInitResult = await conversionService.StartConversionAsync(conversionToken, new byte[0]);
            // The status token is read before the validity check, which only logs; the token is
            // returned either way, and is null when Content is null.
            var conversionStatusToken = conversionInitResult.Content?.ConversionStatusToken;
            if (conversionInitResult.IsValidResult() == false)
            {
                structuredLogging.CreateLogEntry(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User)
                    .LogError("Start conversion failed.");
            }

            return conversionStatusToken;
        }

        public virtual async Task<MediaConversionProgressResult> WaitForConversionFinishedAsync(MediaConversionToken conversionStatusToken, long timeoutInSeconds, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            if (conversionStatusToken == null)
            {
                return null;
            }

            MediaConversionProgressResult conversionProgressResult = null;

            Stopwatch sw = Stopwatch.StartNew();
            // The timeout is tested only between polls, so a slow status request plus the
            // one-second delay can run past it. Cancellation makes Task.Delay throw instead of
            // ending the loop quietly.
            while (conversionProgressResult == null && sw.Elapsed.TotalSeconds < timeoutInSeconds)
            {
                conversionProgressResult = await CheckConversionFinishedAsync(conversionStatusToken, cancellationToken, progressObserver);
                await Task.Delay(CONVERSION_WAITING_TIME_IN_MILLISECONDS, cancellationToken);
            }

            // A null result here means the loop ran out of time without ever seeing the Finished
            // status.
            if (conversionProgressResult == null)
            {
                structuredLogging.CreateLogEntry(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User)
                    .LogError("Conversion is aborted due to timeout.");
            }

            return conversionProgressResult;
        }

        /// <summary>
        /// Returns the service's result content only when IsValidResult holds; an invalid result is
        /// logged and becomes null.
        /// </summary>
        public virtual async Task<MediaConversionResult> FinishConversionAsync(MediaConversionProgressResult conversionProgressResult)
        {
            if (conversionProgressResult == null)
            {
                return null;
            }

            // The finish parameters are built from the progress result's JSON results, and the
            // finished token identifies the job to the service.
            var conversionFinishParams = CreateConversionFinishParams(conversionProgressResult);
            var conversionResult = await conversionService.FinishConversionAsync(conversionProgressResult.ConversionFinishedToken, conversionFinishParams);
            if (conversionResult.IsValidResult() == false)
            {
                structuredLogging.CreateLogEntry(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User)
                    .LogError("Finish conversion failed.");
                return null;
            }

            return conversionResult.Content;
        }

        private async Task<MediaConversionProgressResult> CheckConversionFinishedAsync(MediaConversionToken conversionToken, CancellationToken cancellationToken, IObserver<double> progressObserver)
        {
            var conversionResult = await conversionService.CheckConversionAsync(conversionToken, cancellationToken);
            // Progress is forwarded only when the service reports a value; polls without one leave
            // the observer untouched.
            if (conversionResult.Content?.Progress != null)
            {
                progressObserver.OnNext(conversionResult.Content.Progress.Value);
            }

            // Any status other than Finished returns null, which keeps
            // WaitForConversionFinishedAsync polling.
            return conversionResult.Content?.Status == MediaConversionStatus.Finished ? conversionResult.Content : null;
        }

        /// <summary>
        /// With null Results the query string stays empty and parses to no entries, so the finish
        /// call gets an empty dictionary.
        /// </summary>
        private Dictionary<string, string> CreateConversionFinishParams(MediaConversionProgressResult conversionProgressResult)
        {
            string queryStringFinishParams = string.Empty;
            var results = conversionProgressResult.Results;
            if (results != null)
            {
                // Sorting all json to have the same key order as in javascript part, 
                // to ensure the same for signature hash (both the json part of finish param url, and signature) 
                results.Sort();
                // Formatting.None writes the JSON without whitespace, so the text depends only on
                // the sorted content.
                string conversionResultsString = results.ToString(Formatting.None);
                queryStringFinishParams = string.Format(FINISH_PARAMS, HttpUtility.UrlEncode(conversionResultsString));
            }

            // ParseQueryString decodes the value again, so the dictionary ends up holding the raw
            // compact JSON under results and the value 2 under editorversion.
            var queryCollection = HttpUtility.ParseQueryString(queryStringFinishParams);
            return queryCollection.ToDictionary();
        }

        private MediaUploadResult FetchUploadResultFromConversionResult(MediaConversionResult conversionResult)
        {
            if (conversionResult == null)
            {
                return null;
            }

            // A result with an empty MediaEntries array is treated as a failure rather than as an
            // empty success.
            if (conversionResult.MediaEntries.Length < 1)
            {
                structuredLogging.CreateLogEntry(ActionLogFieldValues.ConvertFlvMedia, ObjectLogFieldValues.FlvMedia, TriggerLogFieldValues.User)
                    .LogError("Unable to fetch media urls from conversion result");
                return null;
            }

            // Only the first media entry is returned; any further entries are ignored.
            return conversionResult.MediaEntries[0];
        }

        private MediaUploadFile CreateUploadFile(string flvLocalPath)
        {
            // Size feeds the polling timeout in UploadFlvWithConversionAsync, so it must be the
            // byte length of the uploaded file.
            var fileSize = fileManager.GetFileSize(flvLocalPath);
            var fileName = fileManager.GetFileName(flvLocalPath);

            return new MediaUploadFile
            {
                Path = flvLocalPath,
                Name = fileName,
                Size = fileSize
            };
        }
    }
}
