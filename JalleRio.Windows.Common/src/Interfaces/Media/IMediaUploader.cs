/*
 * MEF-exported contract for uploading media files. Each result is wrapped in a
 * ServiceRequestResult.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Interfaces.Media
{
    [InheritedExport]
    public interface IMediaUploader
    {
        /// <summary>
        /// Plain upload, cancellable but without progress reporting.
        /// </summary>
        Task<ServiceRequestResult<MediaUploadResult>> UploadMediaAsync(
            MediaUploadFile mediaUploadFile, CancellationToken cancellationToken);

        /// <summary>
        /// Adds progress reporting through an IObserver&lt;UploadProgress&gt; and extra key-value
        /// parameters passed as params. The result also carries a conversion token.
        /// </summary>
        Task<ServiceRequestResult<MediaUploadResultWithConversionToken>> UploadMediaWithConversionAsync(
            MediaUploadFile mediaUploadFile, CancellationToken cancellationToken, System.IObserver<UploadProgress> progressObserver, params KeyValuePair<string, object>[] additionalParameters);
    }
}
