/*
 * Holds one set of services, injected once through the constructor, and turns each
 * UploadCommandCreationArgs into a new CoreUploadCommand by combining those services with the
 * per-call descriptor and force flag. Every command built by one factory receives the same service
 * references, so commands share whatever state those services keep. The factory itself keeps no
 * per-call state: its fields are assigned once and only read afterwards, so calls to Create need
 * no particular order.
 */
namespace NorbeTia.Utils.Sync
{
    using global::NorbeTia.Interfaces.Lorvino;
    using JalleRio.Windows.Common.Factory;
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Common.Interfaces.Platform;
    using JalleRio.Windows.Common.Logging.Interfaces;
    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Font;
    using JalleRio.Windows.Core.Interfaces.Platform;
    using JalleRio.Windows.Core.Interfaces.Lorvino;
    using JalleRio.Windows.Core.Interfaces.Sync;
    using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
    using JalleRio.Windows.Common.Interfaces.Media;
    using JalleRio.Windows.Common.Interfaces.IO;

    /// <summary>
    /// Builds upload commands. Each command gets the shared services plus the descriptor and the
    /// force flag from its creation args.
    /// </summary>
    public class CoreSyncCommandFactory : IObjectFactory<ISyncCommand, UploadCommandCreationArgs>
    {
        /// <summary>
        /// Every field is readonly and set only in the constructor, so the services handed to
        /// commands cannot change for the lifetime of the factory.
        /// </summary>
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly ICoreLorvinoStore lorvinoStore;
        private readonly IFontUpdater fontUpdater;
        private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;
        private readonly IPdomServiceProvider pdomServiceProvider;
        private readonly IMediaManager mediaManager;
        private readonly IThumbnailImageCache thumbnailImageCache;
        private readonly IStructuredLogging structuredLogging;
        private readonly IMediaStore mediaStore;
        private readonly ICompressionLibrary compressionLibrary;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly IPreviewUploaderService previewUploaderService;
        /// <summary>
        /// This field and mediaUploader have different interface types, and Create passes both to
        /// each command, in separate argument positions.
        /// </summary>
        private readonly IMediaUploaderService mediaUploaderService;
        private readonly IFileManager fileManager;
        private readonly ILorvinoService lorvinoService;
        private readonly ISyncCommandList syncCommandList;
        private readonly IMeetingService meetingService;
        private readonly IFolderStore folderStore;
        private readonly IKeyGenerator keyGenerator;
        private readonly ILorvinoSyncUtility syncUtility;
        private readonly IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover;
        /// <summary>
        /// Holds the IMediaUploader. It is passed separately from mediaUploaderService and sits
        /// just before the two per-call values in the argument list of Create.
        /// </summary>
        private readonly IMediaUploader mediaUploader;

        /// <summary>
        /// All dependencies are stored only so Create can pass them on. Some, such as the font
        /// updater, are kept but never passed on.
        /// </summary>
        public CoreSyncCommandFactory(ILorvinoXmlService lorvinoXmlService, ICoreLorvinoStore lorvinoStore, IFontUpdater fontUpdater, IDiagnosticsLoggingHelper diagnosticsLoggingHelper, IPdomServiceProvider pdomServiceProvider, IMediaManager mediaManager, IThumbnailImageCache thumbnailImageCache, IStructuredLogging structuredLogging, IMediaStore mediaStore, ICompressionLibrary compressionLibrary, ICoreLorvinoXmlProcessor lorvinoXmlProcessor, IPreviewUploaderService previewUploaderService, IMediaUploaderService mediaUploaderService, IFileManager fileManager, ILorvinoService lorvinoService, ISyncCommandList syncCommandList, IMeetingService meetingService, IFolderStore folderStore, IKeyGenerator keyGenerator, ILorvinoSyncUtility syncUtility, IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover, IMediaUploader mediaUploader)
        {
            // Arguments are stored as given, with no checks, so a null dependency is passed on
            // unchanged into every command this factory builds.
            this.lorvinoXmlService = lorvinoXmlService;
            this.lorvinoStore = lorvinoStore;
            this.fontUpdater = fontUpdater;
            this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;
            this.pdomServiceProvider = pdomServiceProvider;
            this.mediaManager = mediaManager;
            this.thumbnailImageCache = thumbnailImageCache;
            this.structuredLogging = structuredLogging;
            this.mediaStore = mediaStore;
            this.compressionLibrary = compressionLibrary;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.previewUploaderService = previewUploaderService;
            this.mediaUploaderService = mediaUploaderService;
            this.fileManager = fileManager;
            this.lorvinoService = lorvinoService;
            this.syncCommandList = syncCommandList;
            this.meetingService = meetingService;
            this.folderStore = folderStore;
            this.keyGenerator = keyGenerator;
            this.syncUtility = syncUtility;
            this.unneededRemoteLorvinoRemover = unneededRemoteLorvinoRemover;
            this.mediaUploader = mediaUploader;
        }

        /// <summary>
        /// Explicit interface implementation, so Create can only be called through IObjectFactory.
        /// A new instance is returned on every call, and the services passed in are the same ones
        /// each time.
        /// </summary>
        ISyncCommand IObjectFactory<ISyncCommand, UploadCommandCreationArgs>.Create(UploadCommandCreationArgs args)
        {
            // The order of arguments follows the CoreUploadCommand constructor, not the field
            // order above. It is nineteen services followed by the two values from args. Adding a
            // dependency therefore means changing the factory constructor, a field and this call
            // together. Arguments are evaluated left to right before the constructor runs. A null
            // args therefore throws NullReferenceException when LorvinoDescriptor is read, and no
            // command is created.
            return new CoreUploadCommand(
                this.lorvinoService,
                this.lorvinoStore,
                this.lorvinoXmlService,
                this.previewUploaderService,
                this.mediaUploaderService,
                this.lorvinoXmlProcessor,
                this.mediaManager,
                this.mediaStore,
                this.compressionLibrary,
                this.fileManager,
                this.thumbnailImageCache,
                this.diagnosticsLoggingHelper,
                this.structuredLogging,
                this.meetingService,
                this.folderStore,
                this.keyGenerator,
                this.syncUtility,
                this.unneededRemoteLorvinoRemover,
                this.mediaUploader,
                args.LorvinoDescriptor,
                args.ForceSynchronization);
        }
    }
}
