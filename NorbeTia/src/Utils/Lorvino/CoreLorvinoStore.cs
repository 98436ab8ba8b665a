/*
 * Extends LorvinoStore with lorvino-specific storage steps. It creates a new local lorvino from an
 * embedded default XML and delegates media-property updates in the XML to the XML processor. It
 * also repairs a descriptor whose Lid no longer matches its folder, and recovers a descriptor from
 * the XML file when the base loader returns none. Finally, it records version, hash and privacy
 * changes after an upload. Several dependencies are passed to the base constructor and also kept
 * here for these overrides.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using NorbeTia.Interfaces.Lorvino;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreLorvinoStore : LorvinoStore, ICoreLorvinoStore
    {
        private readonly IFileManager fileManager;
        private readonly ISerializationHelper serializationHelper;
        private readonly ITranslationManager translationManager;
        private readonly ICoreLorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly IEmbeddedResourceManager embeddedResourceManager;
        private readonly IStructuredLogging structuredLogging;
        private readonly IRobustFileManager robustFileManager;
        private readonly ILorvinoDescriptorFactory lorvinoDescriptorFactory;

        public CoreLorvinoStore(IProductCapabilities productCapabilities, IFileManager fileManager,
            ISerializationHelper serializationHelper, ITranslationManager translationManager,
            IEmbeddedResourceManager embeddedResourceManager, IPdomServiceProvider pdomServiceProvider,
            IMediaManager mediaManager, IUserStoragePathProvider userStoragePathProvider,
            IThumbnailImageCache thumbnailImageCache, ICoreLorvinoXmlProcessor lorvinoXmlProcessor,
            IStructuredLogging structuredLogging, IKeyGenerator keyGenerator, IRobustFileManager robustFileManager,
            IDiagnosticsLoggingHelper diagnosticsLoggingHelper, ILorvinoDescriptorFactory lorvinoDescriptorFactory)
            : base(productCapabilities, fileManager, serializationHelper, mediaManager,
                userStoragePathProvider, thumbnailImageCache, structuredLogging, keyGenerator, robustFileManager,
                lorvinoDescriptorFactory)
        {
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;
            this.translationManager = translationManager;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.embeddedResourceManager = embeddedResourceManager;
            this.structuredLogging = structuredLogging;
            this.robustFileManager = robustFileManager;
            this.lorvinoDescriptorFactory = lorvinoDescriptorFactory;
        }

        public override async Task<LorvinoDescriptor> CreateNewLocalLorvino()
        {
            // The descriptor gets a freshly generated Lid, and the default XML is read from the
            // embedded resources before anything is saved.
            var lorvinoDescriptor = lorvinoDescriptorFactory.CreateLocal(GenerateNewUniqueLid());
            var defaultLorvinoXml = embeddedResourceManager.ReadResourceFile(@"Assets.Editor.flash.defaultLorvino.xml");

            // The descriptor is already added and saved when the XML save runs. A false result
            // from the XML save makes the method return null instead of the descriptor.
            await AddAndSaveLorvinoDescriptorAsync(lorvinoDescriptor);

            if (!await SaveLorvinoXmlAsync(lorvinoDescriptor.Lid, defaultLorvinoXml))
            {
                return null;
            }

            return lorvinoDescriptor;
        }


        /// <summary>
        /// The processor works synchronously, so its result is wrapped in an already completed
        /// task.
        /// </summary>
        public override Task<string> UpdateLorvinoXmlWithUploadedMediaEntities(string lorvinoXml, System.Collections.Generic.IDictionary<string, UploadMediaEntity> mediaEntities)
        {
            return Task.FromResult(lorvinoXmlProcessor.UpdateMediaProperties(lorvinoXml, mediaEntities));
        }

        public override async Task BeforeLoadingLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor, string lorvinoFullPath)
        {
            // TrimEnd drops a trailing separator so GetFileName yields the last folder name. For
            // example, "...\abc\" gives "abc" instead of an empty string.
            var lorvinoFolder = System.IO.Path.GetFileName(lorvinoFullPath.TrimEnd(System.IO.Path.DirectorySeparatorChar));
            
            // When the folder name equals the Lid, ignoring case, the descriptor is left as it is
            // and nothing is written.
            if (string.Equals(lorvinoDescriptor.Lid.Value, lorvinoFolder, System.StringComparison.OrdinalIgnoreCase))
                return;

            // On a mismatch, the descriptor takes the folder name as its Lid. Its title becomes
            // the translated "CopyOf" pattern with the old title inserted by string.Format.
            var newTitle = string.Format(translationManager.GetTranslation(@"CopyOf"), lorvinoDescriptor.Title);
            lorvinoDescriptor.FixInvalidMakeACopyResult(Lid.Create(lorvinoFolder), newTitle);

            // The updated descriptor is written exclusively to "prezidescriptor" inside the
            // folder. If serialization returns null, only the in-memory change remains.
            var serializedLorvinoDescriptor = serializationHelper.Serialize(lorvinoDescriptor);
            if (serializedLorvinoDescriptor != null)
            {
                await robustFileManager.WriteTextFileExclusivelyAsync(System.IO.Path.Combine(lorvinoFullPath, "prezidescriptor"), serializedLorvinoDescriptor);
            }
        }

        public override async Task<LorvinoDescriptor> LoadLorvinoDescriptorFromFile(string lorvinoFolder)
        {
            // The base loader is tried first; the recovery path runs only when it returns null.
            var descriptor = await base.LoadLorvinoDescriptorFromFile(lorvinoFolder);

            if (descriptor != null)
            {
                return descriptor;
            }

            return await CreateNewDescriptorForOwnerIfXmlIsPresentAndCanBeLoaded(lorvinoFolder);
        }

        /// <summary>
        /// Recovery takes the Lid from the folder's last path segment. It needs the XML file to
        /// have a size above zero, non-blank text and content that parses as XML. If all hold, it
        /// returns an empty descriptor with that Lid and a "Recovered lorvino - " title; any failed
        /// check gives null.
        /// </summary>
        public virtual async Task<LorvinoDescriptor> CreateNewDescriptorForOwnerIfXmlIsPresentAndCanBeLoaded(string lorvinoFolder)
        {
            var lorvinoFileName = fileManager.GetFileName(lorvinoFolder);
            var lorvinoLid = Lid.Create(lorvinoFileName);
            var lorvinoXmlFilePath = GetLorvinoXmlFilePath(lorvinoLid);

            if (fileManager.GetFileSize(lorvinoXmlFilePath) <= 0)
            {
                return null;
            }

            var lorvinoContent = await robustFileManager.ReadTextWithoutLockingAsync(lorvinoXmlFilePath);

            if (string.IsNullOrWhiteSpace(lorvinoContent))
            {
                return null;
            }

            try
            {
                // The parsed document is discarded; parsing serves only as validation. Any
                // exception inside the try block, including one from the factory, results in null.
                new System.Xml.XmlDocument().LoadNormalizedXmlContent(lorvinoContent);

                var recoveredDescriptor = lorvinoDescriptorFactory.CreateEmpty(lorvinoLid);
                recoveredDescriptor.Title = $"Recovered lorvino - {lorvinoLid}";
                return recoveredDescriptor;
            }
            catch
            {
                // invalid xml
                return null;
            }
        }

        /// <summary>
        /// Records a finished upload. If the stored SyncedVersion is greater than the uploaded
        /// version, a ShouldNot event is logged, but the value is still overwritten. For example, a
        /// stored 7 and an upload of 5 log the event, then SyncedVersion becomes 5. OnlineVersion
        /// takes the same value, and the hash and downloaded-from-server flag are set.
        /// </summary>
        public async Task<bool> SaveLorvinoDescriptorAfterUploadAsync(LorvinoDescriptor lorvinoDescriptor, uint uploadedLorvinoVersion, string lorvinoXmlHash)
        {
            if (lorvinoDescriptor.SyncedVersion.HasValue)
            {
                if (lorvinoDescriptor.SyncedVersion.Value > uploadedLorvinoVersion)
                {
                    structuredLogging.Create(ActionLogFieldValues.ShouldNot, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.Device)
                        .WithLorvinoIds(lorvinoDescriptor)
                        .WithInvalidSyncedVersionInfo(lorvinoDescriptor.SyncedVersion.Value, uploadedLorvinoVersion)
                        .Log();
                }
            }

            lorvinoDescriptor.SyncedVersion = uploadedLorvinoVersion;
            lorvinoDescriptor.OnlineVersion = uploadedLorvinoVersion;
            lorvinoDescriptor.UploadedHash = lorvinoXmlHash;
            lorvinoDescriptor.IsLorvinoDescriptorDownloadedFromServer = true;

            // A Local descriptor becomes Private once uploaded and has ForceSynchronization
            // cleared. Other privacy levels are kept unchanged.
            if (lorvinoDescriptor.PrivacyLevel == DesktopPrivacyLevel.Local)
            {
                lorvinoDescriptor.PrivacyLevel = DesktopPrivacyLevel.Private;
                lorvinoDescriptor.ForceSynchronization = false;
            }

            // The caller receives the result of the descriptor save.
            return await SaveLorvinoDescriptorAsync(lorvinoDescriptor);
        }
    }
}
