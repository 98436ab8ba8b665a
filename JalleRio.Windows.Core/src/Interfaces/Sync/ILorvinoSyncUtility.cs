/*
 * Declares the helpers a sync run uses. They download missing fonts, media and thumbnails, check
 * media availability, and upload lorvino XML with a hash to a remote Oid. They also wrap
 * individual steps so that failures can be collected or ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Core.Models.Sync;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    [InheritedExport]
    public interface ILorvinoSyncUtility
    {
        Task DownloadMissingFontsAsync(FontDownloadArgs args);

        Task<IList<MediaEntity>> CheckMediaAvailabilityAsync(CheckMediaAvailabilityArgs args);

        Task DownloadAllMediaAsync(
            ISyncCommand syncCommand,
            IEnumerable<MediaEntity> mediaEntities,
            Action<double> progressHandler,
            bool useTempDir);

        Task DownloadMediaAsync(MediaDownloadArgs args);

        Task DownloadThumbnailAsync(ThumbnailDownloadArgs args);

        Task<ServiceRequestResult<XmlUploadResult>> UploadXmlAsync(string lorvinoXmlContent, Oid remoteOid, string hash, CancellationToken cancellationToken);

        /// <summary>
        /// There are four RunStepAsync overloads. Two take an ISyncCommand and two take
        /// SyncStepArgs state instead, and ignoreFailure defaults to false in each.
        /// </summary>
        Task<SyncStepResult<T>> RunStepAsync<T>(ISyncCommand syncCommand, Func<Task<T>> functionToRun, bool ignoreFailure = false);

        Task<SyncStepResult<TResult>> RunStepAsync<TResult, TArgs>(Func<TArgs, Task<TResult>> functionToRun, TArgs state, bool ignoreFailure = false)
            where TArgs : SyncStepArgs;

        /// <summary>
        /// The overloads for steps that produce no value return Task&lt;int&gt; instead of a
        /// SyncStepResult.
        /// </summary>
        Task<int> RunStepAsync(ISyncCommand syncCommand, Func<Task> functionToRun, bool ignoreFailure = false);

        Task<int> RunStepAsync<T>(Func<T, Task> functionToRun, T args, bool ignoreFailure = false)
            where T : SyncStepArgs;
    }
}
