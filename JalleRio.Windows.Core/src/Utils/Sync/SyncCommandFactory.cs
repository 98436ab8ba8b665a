/*
 * Builds sync objects for callers that ask through two factory interfaces: download commands made
 * from a descriptor, and command executors. Both Create methods are explicit interface
 * implementations, so a caller must hold the factory as the matching IObjectFactory type to reach
 * either one. The constructor takes in the services once, and this factory hands them to every
 * object it builds. As a result, all download commands share the same store, XML service and
 * logging instances, and all executors share one command list and scheduler helper.
 */
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
using JalleRio.Windows.Core.Utils.Threading;

namespace JalleRio.Windows.Core.Utils.Sync
{
    public class SyncCommandFactory:
        IObjectFactory<ISyncCommand, DownloadCommandCreationArgs>,
        IObjectFactory<ISyncCommandExecutor, ObjectCreationArgs>

    {
        /// <summary>
        /// Readonly references set by the constructor; each Create call passes on these same
        /// instances and never makes new ones.
        /// </summary>
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly ILorvinoStore lorvinoStore;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly IPdomServiceProvider pdomServiceProvider;
        private readonly IMediaManager mediaManager;
        private readonly IStructuredLogging structuredLogging;
        private readonly ISyncCommandList syncCommandList;
        private readonly IKeyGenerator keyGenerator;
        private readonly ILorvinoSyncUtility syncUtility;
        private readonly ISchedulerHelper schedulerHelper;
        private readonly ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory;
        private readonly IFileManager fileManager;

        public SyncCommandFactory(
            ILorvinoXmlService lorvinoXmlService,
            ILorvinoStore lorvinoStore,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper,
            IPdomServiceProvider pdomServiceProvider,
            IMediaManager mediaManager,
            IThumbnailImageCache thumbnailImageCache,
            IStructuredLogging structuredLogging,
            ISyncCommandList syncCommandList,
            IKeyGenerator keyGenerator,
            ILorvinoSyncUtility syncUtility,
            ISchedulerHelper schedulerHelper,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
            IFileManager fileManager)
        {
            this.lorvinoXmlService = lorvinoXmlService;
            this.lorvinoStore = lorvinoStore;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.pdomServiceProvider = pdomServiceProvider;
            this.mediaManager = mediaManager;
            this.structuredLogging = structuredLogging;
            this.syncCommandList = syncCommandList;
            this.keyGenerator = keyGenerator;
            this.syncUtility = syncUtility;
            this.schedulerHelper = schedulerHelper;
            this.localCancellationCoordinatorFactory = localCancellationCoordinatorFactory;
            this.fileManager = fileManager;
        }


        /// <summary>
        /// Each call returns a new DownloadCommand for args.LorvinoDescriptor; args must not be
        /// null, because its property is read without a check.
        /// </summary>
        ISyncCommand
            IObjectFactory<ISyncCommand, DownloadCommandCreationArgs>.Create(
                DownloadCommandCreationArgs args)
        {
            // The descriptor is passed last, after eight services, which binds this command to
            // that one presentation.
            return new DownloadCommand(
                lorvinoXmlService,
                lorvinoStore,
                pdomServiceProvider,
                mediaManager,
                structuredLogging,
                keyGenerator,
                syncUtility,
                fileManager,
                args.LorvinoDescriptor);
        }


        /// <summary>
        /// The args carry nothing the executor uses. Each call builds a new executor over the
        /// shared command list, scheduler helper and cancellation coordinator factory, and its own single executor.
        /// </summary>
        ISyncCommandExecutor IObjectFactory<ISyncCommandExecutor, ObjectCreationArgs>.Create(
            ObjectCreationArgs args)
        {
            return new SyncCommandExecutor(
                syncCommandList,
                structuredLogging,
                schedulerHelper,
                localCancellationCoordinatorFactory,
                new SingleExecutor());
        }
    }
}
