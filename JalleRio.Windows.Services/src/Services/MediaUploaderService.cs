/*
 * Wraps media calls over the injected HTTP client in two parts. One part is an availability check
 * that splits numeric media ids into query batches and reads back one flag character per id. The
 * other is a three-step upload: initialize, upload, then finalize. The MediaUploadInitResult from
 * InitializeUploadAsync must be passed to UploadAsync and FinalizeUploadAsync, and finalize sends
 * its CompletionToken. Init and finalize post the same base fields from CreateFormData, and extra
 * parameters are added only at init.
 */
using System;
using JalleRio.Windows.Services.Fluent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Utils;

namespace JalleRio.Windows.Services.Services
{
    public class MediaUploaderService : IMediaUploaderService
    {
        /// <summary>
        /// Sent as the "editorversion" form field on both the init and the finalize posts.
        /// </summary>
        private const string EditorVersion = "2";
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;
        private readonly IServiceRequestUtility serviceRequestUtility;

        public MediaUploaderService(IHttpClient httpClient, ISerializationHelper serializationHelper, IServiceRequestUtility serviceRequestUtility)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
            this.serviceRequestUtility = serviceRequestUtility;
        }

        /// <summary>
        /// If any batch throws something other than a cancellation, the result is a failed check,
        /// and ids already found online in earlier batches are dropped; a cancellation is rethrown
        /// instead.
        /// </summary>
        public async Task<OnlineMediaAvailabilityResult> CheckOnlineMediaAvailabilityAsync(IList<string> mediaIds, CancellationToken cancellationToken)
        {
            if (mediaIds == null)
            {
                throw new ArgumentException("mediaIds cannot be null!");
            }

            long mediaId;
            // Keeps only ids that parse as positive longs, so "42" stays while "0", "-5" and "abc"
            // are dropped. Order and duplicates are kept, so positions still line up with the
            // response string.
            var validMediaIds = mediaIds.Where(x => long.TryParse(x, out mediaId) && mediaId > 0).ToList();
            if (validMediaIds.Count <= 0)
            {
                // With no valid ids, no request is made and the check counts as succeeded with an
                // empty set.
                return new OnlineMediaAvailabilityResult { IsCheckSucceeded = true, OnlineMediaIds = new HashSet<string>() };
            }

            var onlineMedia = new HashSet<string>();

            // The separator given here is the same space that CheckOnlineMediaAvailabilityForBatch
            // joins the ids with.
            foreach (var batch in this.serviceRequestUtility.GetSafeQueryBatches(validMediaIds, " "))
            {
                try
                {
                    // Every batch adds into the same onlineMedia set, so hits accumulate across
                    // batches.
                    await CheckOnlineMediaAvailabilityForBatch(batch, onlineMedia, cancellationToken);
                }
                catch (Exception ex)
                {
                    if (ex.IsCanceledException())
                    {
                        throw;
                    }
                    return new OnlineMediaAvailabilityResult { IsCheckSucceeded = false };
                }
            }

            return new OnlineMediaAvailabilityResult { IsCheckSucceeded = true, OnlineMediaIds = onlineMedia };

        }

        /// <summary>
        /// Sends the ids as one space-joined query value and reads back the "available" string,
        /// where character i reports on validMediaIds[i].
        /// </summary>
        public virtual async Task CheckOnlineMediaAvailabilityForBatch(IList<string> validMediaIds, ISet<string> onlineMediaIds, CancellationToken cancellationToken)
        {
            var availableMedia = await this.httpClient.GetAsync<string>("https://media.example/api/desktop/media_available/json/")
                .WithQuery("media", string.Join(" ", validMediaIds))
                .WithCancellationToken(cancellationToken)
                .WithConverter(GetAvailableMediaIds);

            var available = availableMedia?.ToCharArray();

            // A null string is thrown as an error, which CheckOnlineMediaAvailabilityAsync turns
            // into a failed result.
            if (available == null)
            {
                throw new Exception("Cannot parse response.");
            }

            // Only a '1' at position i marks an id online. For example, ids [7, 9, 12] with "101"
            // add 7 and 12, and a response shorter than the list leaves the remaining ids out.
            for (int i = 0; i < validMediaIds.Count; i++)
            {
                if (available.Length > i && available[i] == '1')
                {
                    onlineMediaIds.Add(validMediaIds[i]);
                }
            }
        }

        /// <summary>
        /// Converter for the availability response; it pulls the "available" field of the JSON body
        /// as a string.
        /// </summary>
        public virtual string GetAvailableMediaIds(string jsonContent)
        {
            return this.serializationHelper.GetValueFromJson<string>(jsonContent, "available");
        }

        /// <summary>
        /// Posts the token request with the base form fields plus any extra pairs.
        /// </summary>
        public async Task<ServiceRequestResult<MediaUploadInitResult>> InitializeUploadAsync(MediaUploadFile file, params KeyValuePair<string, object>[] additionalParameters)
        {
            var requestResult =
                await this.httpClient.SendTokenRequestAsync<MediaUploadInitResult>(new MediaUploadTokenRequest())
                    .WithFormData(CreateFormData(file, additionalParameters))
                    .WithXLorvinoHeader()
                    .AsServiceRequestResult();

            return requestResult;
        }

        public async Task<ServiceRequestResult<FileUploadResult>> UploadAsync(MediaUploadFile file, MediaUploadInitResult token,
            CancellationToken cancellationToken = new CancellationToken(), IObserver<UploadProgress> observer = null)
        {
            // Passes the init token, the cancellation token and the optional progress observer
            // straight through to the client's UploadFileAsync.
            return await this.httpClient.UploadFileAsync(file, token, cancellationToken, observer);
        }

        /// <summary>
        /// Sends to the init result's CompletionToken with the base fields only, and reads the
        /// reply as the caller's MediaUploadResult subtype T.
        /// </summary>
        public async Task<ServiceRequestResult<T>> FinalizeUploadAsync<T>(MediaUploadFile file, MediaUploadInitResult initResult) where T:MediaUploadResult 
        {
            var requestResult =
                await this.httpClient.SendRequestAsync<T>(initResult.CompletionToken)
                    .WithFormData(CreateFormData(file))
                    .WithXLorvinoHeader()
                    .AsServiceRequestResult();
            return requestResult;
        }

        /// <summary>
        /// Extra values go through ToString, so a null value throws. A key that repeats a base key
        /// or another extra key makes Add throw.
        /// </summary>
        public virtual Dictionary<string, string> CreateFormData(MediaUploadFile file, params KeyValuePair<string, object>[] additionalParameters)
        {
            var formData = new Dictionary<string, string>();

            formData.Add("editorversion", EditorVersion);
            formData.Add("desktop", "1");
            formData.Add("filename", file.Name);
            formData.Add("size", file.Size.ToString());

            if (additionalParameters != null)
            {
                foreach (var additionalParameter in additionalParameters)
                {
                    formData.Add(additionalParameter.Key, additionalParameter.Value.ToString());
                }
            }

            return formData;
        }
    }
}
