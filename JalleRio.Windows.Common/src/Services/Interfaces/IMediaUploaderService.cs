/*
 * MEF contract for uploading media in phases. The caller checks which media ids already exist
 * online, initializes an upload for a file, uploads it using the MediaUploadInitResult, and
 * finalizes it into a chosen MediaUploadResult subtype.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;
    using Models.ServiceRequestResults;

    [InheritedExport]
    public interface IMediaUploaderService
    {
        Task<OnlineMediaAvailabilityResult> CheckOnlineMediaAvailabilityAsync(IList<string> mediaIds, CancellationToken cancellationToken);

        Task<ServiceRequestResult<MediaUploadInitResult>> InitializeUploadAsync(MediaUploadFile file, params KeyValuePair<string, object>[] additionalParameters);

        /// <summary>
        /// Both trailing parameters are optional: default(CancellationToken) never signals
        /// cancellation, and the progress observer defaults to null.
        /// </summary>
        Task<ServiceRequestResult<Common.Models.FileUploadResult>> UploadAsync(MediaUploadFile file, MediaUploadInitResult token, CancellationToken cancellationToken = default(CancellationToken), IObserver<UploadProgress> observer = null);

        /// <summary>
        /// The caller picks the result type T, which must derive from MediaUploadResult.
        /// </summary>
        Task<ServiceRequestResult<T>> FinalizeUploadAsync<T>(MediaUploadFile file, MediaUploadInitResult token)
            where T : MediaUploadResult;
    }
}
