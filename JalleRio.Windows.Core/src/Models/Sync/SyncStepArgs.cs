/*
 * Defines the argument objects handed to individual sync steps, plus a generic step result. Every
 * argument class derives from SyncStepArgs, which keeps the owning sync command, and adds only the
 * inputs its own step needs. All of them are read-only after construction. SyncStepResult records
 * whether a step succeeded and how many retries it used, and which constructor is called decides
 * IsSucceeded.
 */
using System.Collections.Generic;
using System.Threading;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Models.Sync
{
    public class SyncStepResult<T>
    {
        /// <summary>
        /// Failure form: Result stays default(T), for example null for a reference type, and
        /// IsSucceeded is false.
        /// </summary>
        public SyncStepResult(int retryCount)
        {
            this.RetryCount = retryCount;
            this.IsSucceeded = false;
        }

        /// <summary>
        /// Success form: stores the value and sets IsSucceeded true, even when the value itself is
        /// null.
        /// </summary>
        public SyncStepResult(T result, int retryCount)
        {
            this.Result = result;
            this.RetryCount = retryCount;
            this.IsSucceeded = true;
        }

        public T Result { get; }
        public bool IsSucceeded { get; }
        public int RetryCount { get; }
    }

    public abstract class SyncStepArgs
    {
        protected SyncStepArgs(ISyncCommand syncCommand)
        {
            this.SyncCommand = syncCommand;
        }

        public ISyncCommand SyncCommand { get; }
    }

    public class FontDownloadArgs : SyncStepArgs
    {
        public FontDownloadArgs(ISyncCommand syncCommand, IEnumerable<string> fontFileNames) 
            : base(syncCommand)
        {
            FontFileNames = fontFileNames;
        }

        public IEnumerable<string> FontFileNames { get; }
    }

    public class MediaDownloadArgs : SyncStepArgs
    {
        public MediaDownloadArgs(ISyncCommand syncCommand, MediaEntity mediaEntity, bool useTempDir) 
            : base(syncCommand)
        {
            MediaEntity = mediaEntity;
            IsDownloadingToTemporaryDirectory = useTempDir;
        }

        public MediaEntity MediaEntity { get; }
        public bool IsDownloadingToTemporaryDirectory { get; }
    }

    public class CheckMediaAvailabilityArgs : SyncStepArgs
    {
        public CheckMediaAvailabilityArgs(ISyncCommand syncCommand, MediaAsset[] mediaAssets) : base(syncCommand)
        {
            MediaAssets = mediaAssets;
        }

        public MediaAsset[] MediaAssets { get; }
    }

    public class MediaUploadArgs : SyncStepArgs
    {
        public MediaUploadArgs(ISyncCommand syncCommand, UploadMediaEntity mediaEntity) : base(syncCommand)
        {
            MediaEntity = mediaEntity;
        }

        public UploadMediaEntity MediaEntity { get; }
    }

    public class ThumbnailDownloadArgs : SyncStepArgs
    {
        /// <summary>
        /// Copies the descriptor and cancellation token from the command once, at construction, so
        /// a later reassignment on the command is not seen here. The command must be non-null,
        /// because it is read here directly.
        /// </summary>
        public ThumbnailDownloadArgs(ISyncCommand syncCommand) : base(syncCommand)
        {
            LorvinoDescriptor = syncCommand.LorvinoDescriptor;
            CancellationToken = syncCommand.CancellationToken;
        }

        public LorvinoDescriptor LorvinoDescriptor { get; }
        public CancellationToken CancellationToken { get; }
    }
}
