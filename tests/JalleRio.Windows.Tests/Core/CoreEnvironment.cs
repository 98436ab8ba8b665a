using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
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
using Moq;

namespace JalleRio.Windows.Tests.Core
{
    /// <summary>
    /// The local store of 011 over a temporary storage folder: the 003 file and path services it
    /// is built with are test doubles that work on the disk.
    /// </summary>
    internal sealed class CoreEnvironment : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Mock<IFileManager> Files = new Mock<IFileManager>();
        public readonly Mock<IRobustFileManager> RobustFiles = new Mock<IRobustFileManager>();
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
            SetUpFiles();
            DescriptorFactory = new LorvinoDescriptorFactory(Preferences, Mock.Of<IDefaultLorvinoTitleProvider>());
            Store = new StoreOnDisk(Capabilities.Object, Files.Object, Serialization, Mock.Of<IMediaManager>(), Paths.Object,
                Mock.Of<IThumbnailImageCache>(), Logging, Keys, RobustFiles.Object, DescriptorFactory);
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

        private void SetUpFiles()
        {
            Files.Setup(f => f.GetSubFolders(It.IsAny<string>())).Returns<string>(p => Directory.Exists(p) ? Directory.GetDirectories(p) : null);
            Files.Setup(f => f.GetFiles(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((p, s) => Directory.Exists(p) ? Directory.GetFiles(p, s) : new string[0]);
            Files.Setup(f => f.GetFileName(It.IsAny<string>())).Returns<string>(Path.GetFileName);
            Files.Setup(f => f.DirectoryExists(It.IsAny<string>())).Returns<string>(Directory.Exists);
            Files.Setup(f => f.FileExists(It.IsAny<string>())).Returns<string>(File.Exists);
            Files.Setup(f => f.DeleteFolder(It.IsAny<string>(), It.IsAny<bool>())).Callback<string, bool>((p, r) => { if (Directory.Exists(p)) Directory.Delete(p, r); });
            Files.Setup(f => f.CreateFolderWithExceptions(It.IsAny<string>())).Callback<string>(p => Directory.CreateDirectory(p));
            Files.Setup(f => f.CopyFolderContent(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<Func<string, bool>>()))
                .Returns<string, string, Func<string, bool>>((from, to, filter) =>
                {
                    foreach (var file in Directory.GetFiles(from).Where(filter))
                        File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
                    return true;
                });
            Files.Setup(f => f.MoveFolderContent(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((from, to) =>
            {
                Directory.CreateDirectory(to);
                foreach (var file in Directory.GetFiles(from))
                {
                    var target = Path.Combine(to, Path.GetFileName(file));
                    if (File.Exists(target)) File.Delete(target);
                    File.Move(file, target);
                }
                return true;
            });
            Files.Setup(f => f.MoveFile(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((from, to) => { File.Move(from, to); return true; });
            RobustFiles.Setup(f => f.ReadTextWithoutLockingAsync(It.IsAny<string>())).Returns<string>(p => Task.FromResult(File.Exists(p) ? File.ReadAllText(p) : null));
            RobustFiles.Setup(f => f.ReadTextExclusivelyAsync(It.IsAny<string>())).Returns<string>(p => Task.FromResult(File.Exists(p) ? File.ReadAllText(p) : null));
            RobustFiles.Setup(f => f.CheckFileExistsAndNotEmptyExclusivelyAsync(It.IsAny<string>())).Returns<string>(p => Task.FromResult(File.Exists(p) && new FileInfo(p).Length > 0));
            RobustFiles.Setup(f => f.WriteTextFileExclusivelyAsync(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((p, c) =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(p));
                File.WriteAllText(p, c);
                return Task.FromResult(true);
            });
        }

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
