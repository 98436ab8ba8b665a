/*
 * Keeps local Lorvino descriptors in step with the cloud by pushing pending deletes and renames
 * up, then fetching the remote list. Pending local work is stored as IsDeleted and IsRenamed flags
 * on the descriptors, and these stay set when a remote call fails, so a later UploadAsync pass
 * retries them. Synchronize runs upload, then download, according to the mode flags, inside a
 * published observable that starts at once. Each downloaded list goes to the caller and is also
 * broadcast on the shared LorvinoListDownloaded subject. Delete, rename and Synchronize return
 * without doing any work while uploads are blocked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Logging;
using LogFields = JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Utils.Sync
{
    /// <summary>
    /// Shared: one instance and one LorvinoListDownloaded subject, so every listener hears the
    /// list downloads of every sync.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LorvinoDescriptorSyncManager : ILorvinoDescriptorSyncManager
    {
        private readonly ILorvinoStore lorvinoStore;
        private readonly ILorvinoService lorvinoService;
        private readonly IStructuredLogging structuredLogging;
        private readonly ILorvinoListDownloader lorvinoListDownloader;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IProductCapabilities productCapabilities;
        /// <summary>
        /// Errors never reach this subject, because the broadcast subscription in Synchronize
        /// catches them, and this class never completes it, so listeners stay subscribed across
        /// syncs.
        /// </summary>
        private readonly ISubject<LorvinoDescriptor[]> lorvinoListDownloadedStream;

        public LorvinoDescriptorSyncManager(ILorvinoStore lorvinoStore,
            ILorvinoService lorvinoService,
            IStructuredLogging structuredLogging,
            ILorvinoListDownloader lorvinoListDownloader,
            IConnectionHealthChecker connectionHealthChecker,
            IProductCapabilities productCapabilities)
        {
            this.lorvinoStore = lorvinoStore;
            this.lorvinoService = lorvinoService;
            this.structuredLogging = structuredLogging;
            this.lorvinoListDownloader = lorvinoListDownloader;
            this.connectionHealthChecker = connectionHealthChecker;
            this.productCapabilities = productCapabilities;

            this.lorvinoListDownloadedStream = new Subject<LorvinoDescriptor[]>();
        }

        public IObservable<LorvinoDescriptor[]> LorvinoListDownloaded => this.lorvinoListDownloadedStream;

        /// <summary>
        /// Only a confirmed remote delete removes the descriptor from the store. When the client is
        /// offline or the server call fails, the descriptor is flagged IsDeleted so the next
        /// UploadAsync picks it up again.
        /// </summary>
        public virtual async Task DeleteLorvinoFromCloudAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            if (this.productCapabilities.IsUploadBlocked)
                return;

            if (this.connectionHealthChecker.IsOnline == false)
            {
                lorvinoDescriptor.IsDeleted = true;

                return;
            }

            var isDeleted = await this.lorvinoService.DeleteRemoteLorvinoAsync(lorvinoDescriptor.Oid);
            if (isDeleted == true)
            {
                this.lorvinoStore.DeleteLorvino(lorvinoDescriptor);
                this.structuredLogging.LogLorvinoDeleteBackgroundProcess(LogFields.StatusLogFieldValues.Successful, false);
            }
            else
            {
                lorvinoDescriptor.IsDeleted = true;
                this.structuredLogging.LogLorvinoDeleteBackgroundProcess(LogFields.StatusLogFieldValues.Failed, false);
            }
        }

        /// <summary>
        /// IsRenamed ends up false only on success, so a failed rename stays pending. Unlike
        /// delete, there is no online check, so an offline attempt simply fails and stays flagged.
        /// </summary>
        public async Task RenameRemoteLorvinoAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            if (this.productCapabilities.IsUploadBlocked)
                return;

            var isSuccesfull = await this.lorvinoService.RenameRemoteLorvinoAsync(lorvinoDescriptor.Oid, lorvinoDescriptor.Title);
            lorvinoDescriptor.IsRenamed = !isSuccesfull;
            this.structuredLogging.LogLorvinoRenameBackgroundProcess(lorvinoDescriptor, isSuccesfull ? LogFields.StatusLogFieldValues.Successful : LogFields.StatusLogFieldValues.Failed);
        }

        public IObservable<LorvinoDescriptor[]> Synchronize(CancellationToken cancellationToken, LorvinoDescriptorSyncMode syncMode)
        {
            // The empty sequence completes at once without emitting, so the broadcast subject gets
            // nothing for this call.
            if (this.productCapabilities.IsUploadBlocked)
                return Observable.Empty<LorvinoDescriptor[]>();

            // The sequence completes when the async lambda's task finishes. Any exception,
            // including the OperationCanceledException from a cancellation check, becomes OnError.
            // Upload runs first so pending deletes and renames reach the server before the list is
            // fetched. With only Download set, the sequence emits one array and completes; with
            // only Upload set, it completes without emitting.
            var observable = Observable
                .Create<LorvinoDescriptor[]>(async observer =>
                {
                    if (syncMode.HasFlag(LorvinoDescriptorSyncMode.Upload))
                    {
                        await this.UploadAsync(cancellationToken);
                    }

                    if (syncMode.HasFlag(LorvinoDescriptorSyncMode.Download))
                    {
                        await this.DownloadAsync(observer, cancellationToken);
                    }
                })
                .Publish();

            // The broadcast subscription drops errors so a failed sync never ends
            // LorvinoListDownloaded for its listeners; the caller still sees the error on the
            // returned sequence.
            observable.Catch(Observable.Empty<LorvinoDescriptor[]>())
                .Subscribe(lorvinoDescriptors => this.lorvinoListDownloadedStream.OnNext(lorvinoDescriptors));

            // Connect starts the upload and download right away, whether or not the caller has
            // subscribed to the returned sequence yet.
            observable.Connect();

            return observable;
        }

        public virtual async Task UploadAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var allLorvinoDescriptors = this.lorvinoStore.LorvinoDescriptorsClone;

            // Deletes are collected here and run in a second pass, after every flagged rename has
            // been tried.
            var lorvinoDescriptorsToDelete = new List<LorvinoDescriptor>();
            foreach (var lorvinoDescriptor in allLorvinoDescriptors)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // mark for deletion
                if (lorvinoDescriptor.IsDeleted)
                {
                    lorvinoDescriptorsToDelete.Add(lorvinoDescriptor);
                    continue;
                }

                // renamed
                if (lorvinoDescriptor.IsRenamed)
                {
                    await this.RenameRemoteLorvinoAsync(lorvinoDescriptor);
                }
            }

            foreach (var lorvinoDescriptor in lorvinoDescriptorsToDelete)
            {
                // If cancellation comes partway through, the remaining descriptors keep IsDeleted
                // set and are deleted on a later sync.
                cancellationToken.ThrowIfCancellationRequested();

                await this.DeleteLorvinoFromCloudAsync(lorvinoDescriptor);
            }
        }

        public virtual async Task DownloadAsync(IObserver<LorvinoDescriptor[]> observer, CancellationToken cancellationToken)
        {
            // Every local descriptor's IsLorvinoDescriptorDownloadedFromServer is reset before the
            // fetch. If the download throws, these flags stay false.
            var lorvinoDescriptorsExcludingRemoteLorvinoDescriptors = this.lorvinoStore.LorvinoDescriptorsClone;
            foreach (var lorvinoDescriptor in lorvinoDescriptorsExcludingRemoteLorvinoDescriptors)
            {
                lorvinoDescriptor.IsLorvinoDescriptorDownloadedFromServer = false;
            }

            // The whole remote list arrives as one array and is emitted in a single OnNext. The
            // method never completes the observer itself.
            var newLorvinoDescriptors = await this.lorvinoListDownloader.DownloadRemoteLorvinoList(cancellationToken);
            observer.OnNext(newLorvinoDescriptors);
        }
    }
}
