using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Desktop.Utils;
using Moq;

namespace JalleRio.Windows.Tests.Core
{
    /// <summary>
    /// The local store of 011 over a temporary storage folder, built with the 003 file services
    /// that the program registers; the storage paths are a double that points into the folder.
    /// </summary>
    internal sealed class CoreEnvironment : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
        public readonly FileManager Files;
        public readonly RobustFileManager RobustFiles;
        public readonly Mock<IUserStoragePathProvider> Paths = new Mock<IUserStoragePathProvider>();
        public readonly Mock<IProductCapabilities> Capabilities = new Mock<IProductCapabilities>();
        public readonly Mock<IConnectionHealthChecker> Connection = new Mock<IConnectionHealthChecker>();
        public readonly IStructuredLogging Logging = new Mock<IStructuredLogging> { DefaultValue = DefaultValue.Mock }.Object;
        public readonly PreferencesDataStorage Preferences = new PreferencesDataStorage(Mock.Of<IPreferencesStorage>(), Mock.Of<IRegistryStorage>());
        public readonly SerializationHelper Serialization = new SerializationHelper();
        public readonly KeyGenerator Keys = new KeyGenerator();
        public readonly LorvinoDescriptorFactory DescriptorFactory;
        public readonly StoreOnDisk Store;

        public CoreEnvironment()
        {
            var content = Path.Combine(Root, "Content");
            Directory.CreateDirectory(content);
            Preferences.UserAccount = new UserAccount { UserId = new UserId("user") };
            Paths.Setup(p => p.GetPrezisContentPath()).Returns(content);
            Paths.Setup(p => p.GetPersonalLibraryCacheFolder()).Returns(Path.Combine(content, "cache"));
            Paths.Setup(p => p.GetLorvinoFilesRootPath(It.IsAny<Lid>())).Returns<Lid>(lid => Path.Combine(content, lid.Value));
            Paths.Setup(p => p.GetTemporaryDownloadFolder(It.IsAny<Lid>(), It.IsAny<string>()))
                .Returns<Lid, string>((lid, process) => Path.Combine(Root, "Cache", lid.Value, process));
            Paths.Setup(p => p.GetTemporaryDirectory()).Returns(() =>
            {
                var path = Path.Combine(Root, "Temp", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(path);
                return Mock.Of<ITemporaryDirectory>(t => t.Path == path);
            });
            Connection.Setup(c => c.StatusChanged).Returns(Observable.Never<bool>());
            Connection.Setup(c => c.IsOnline).Returns(true);
            Files = new FileManager(Logging, Mock.Of<IStorageIdentifierProvider>());
            RobustFiles = new RobustFileManager(Logging);
            DescriptorFactory = new LorvinoDescriptorFactory(Preferences, Mock.Of<IDefaultLorvinoTitleProvider>());
            Store = new StoreOnDisk(Capabilities.Object, Files, Serialization, Mock.Of<IMediaManager>(), Paths.Object,
                Mock.Of<IThumbnailImageCache>(), Logging, Keys, RobustFiles, DescriptorFactory);
        }

        public string FolderOf(Lid lid) => Paths.Object.GetLorvinoFilesRootPath(lid);

        /// <summary>Writes a presentation folder as the program leaves it: the descriptor and, if given, its XML.</summary>
        public void WritePresentation(LorvinoDescriptor descriptor, string xml)
        {
            var folder = FolderOf(descriptor.Lid);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "prezidescriptor"), Serialization.Serialize(descriptor));
            if (xml != null)
                File.WriteAllText(Path.Combine(folder, descriptor.Lid.Value + ".xml"), xml);
        }

        public LorvinoDescriptor SyncedDescriptor(string lid, string oid, string title) => new LorvinoDescriptor
        {
            Lid = Lid.Create(lid), Oid = new Oid(oid), Title = title, SchemaVersion = "1", CanEdit = true,
            PrivacyLevel = DesktopPrivacyLevel.Hidden, LorvinoState = new LorvinoState()
        };

        public void Dispose()
        {
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }

        /// <summary>The store with the three members that the product's own subclass (002) adds.</summary>
        internal sealed class StoreOnDisk : LorvinoStore
        {
            public StoreOnDisk(IProductCapabilities productCapabilities, IFileManager fileManager, ISerializationHelper serializationHelper,
                IMediaManager mediaManager, IUserStoragePathProvider userStoragePathProvider, IThumbnailImageCache thumbnailImageCache,
                IStructuredLogging structuredLogging, IKeyGenerator keyGenerator, IRobustFileManager robustFileManager,
                ILorvinoDescriptorFactory lorvinoDescriptorFactory)
                : base(productCapabilities, fileManager, serializationHelper, mediaManager, userStoragePathProvider, thumbnailImageCache,
                    structuredLogging, keyGenerator, robustFileManager, lorvinoDescriptorFactory)
            {
            }

            public override Task<LorvinoDescriptor> CreateNewLocalLorvino() => throw new NotSupportedException();

            public override Task<string> UpdateLorvinoXmlWithUploadedMediaEntities(string lorvinoXml, IDictionary<string, UploadMediaEntity> mediaEntities) => Task.FromResult(lorvinoXml);

            public override Task BeforeLoadingLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor, string lorvinoFullPath) => Task.CompletedTask;
        }
    }
}
