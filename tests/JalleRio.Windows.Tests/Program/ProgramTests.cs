/*
 * Tests program components against real files under a temporary folder that is unique to each test
 * instance. These cover argument splitting, update-feed parsing, a PEZ export and import round
 * trip, sound packing for PEZ, the editor's save request handler, and the license gate. One
 * FileManager, CompressionLibrary and CoreLorvinoXmlProcessor are shared by the tests of an
 * instance. Paths and Store build a presentation store whose files go under root, then a store
 * folder, then the lid, so two stores in one test stay apart. Dispose deletes the whole root.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Ionic.Zlib;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Preferences;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using Moq;
using NorbeTia.Interfaces;
using NorbeTia.Models.Update;
using NorbeTia.Utils;
using NorbeTia.Utils.App;
using NorbeTia.Utils.Cef.RequestHandling;
using NorbeTia.Utils.IO;
using NorbeTia.Utils.Lorvino;
using NorbeTia.Utils.Update;
using Xilium.CefGlue;
using Xunit;

namespace JalleRio.Windows.Tests.Program
{
    /// <summary>
    /// The program's own logic (002) over the storage it keeps on disk: a presentation store per
    /// temporary folder, built with the 003 file services the program registers.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The hash h1 and the title Quarterly are what the import and save tests look for
        /// afterwards.
        /// </summary>
        private const string Xml = "<zuiprezi><style /><hash>h1</hash><title>Quarterly</title></zuiprezi>";

        private readonly string root = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// DefaultValue.Mock makes members that return interfaces, such as log entries, return
        /// mocks instead of null, so chained logging calls can run.
        /// </summary>
        private readonly IStructuredLogging logging = new Mock<IStructuredLogging> { DefaultValue = DefaultValue.Mock }.Object;
        /// <summary>
        /// The preferences hold the user account whose id "7" the import sets as the owner. The
        /// license test replaces it.
        /// </summary>
        private readonly PreferencesDataStorage preferences = new PreferencesDataStorage(Mock.Of<IPreferencesStorage>(), Mock.Of<IRegistryStorage>());
        private readonly FileManager files;
        private readonly CompressionLibrary zip;
        private readonly CoreLorvinoXmlProcessor xmlProcessor;

        public ProgramTests()
        {
            preferences.UserAccount = new UserAccount { UserId = new UserId("7"), FirstName = "Ada", LastName = "Lee" };
            files = new FileManager(logging, Mock.Of<IStorageIdentifierProvider>());
            zip = new CompressionLibrary(files);
            xmlProcessor = new CoreLorvinoXmlProcessor(zip, Mock.Of<IDiagnosticsLoggingHelper>(), Mock.Of<IMediaManager>(), new HashProvider());
        }

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private IUserStoragePathProvider Paths(string storeFolder)
        {
            var paths = new Mock<IUserStoragePathProvider>();
            // The lid's value becomes the folder name: lid "deck1" in store "source" maps to
            // root/source/deck1.
            paths.Setup(p => p.GetLorvinoFilesRootPath(It.IsAny<Lid>())).Returns<Lid>(lid => Path.Combine(root, storeFolder, lid.Value));
            // Each request gets a new GUID folder under root/temp. It is created before being
            // returned and is deleted along with root.
            paths.Setup(p => p.GetTemporaryDirectory()).Returns(() =>
            {
                var path = Path.Combine(root, "temp", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(path);
                return Mock.Of<ITemporaryDirectory>(t => t.Path == path);
            });
            return paths.Object;
        }

        /// <summary>
        /// Most collaborators are mocks. The descriptor factory uses the shared preferences, and
        /// the file services are the real ones.
        /// </summary>
        private CoreLorvinoStore Store(IUserStoragePathProvider paths) =>
            new CoreLorvinoStore(Mock.Of<IProductCapabilities>(), files, new SerializationHelper(), Mock.Of<ITranslationManager>(),
                Mock.Of<IEmbeddedResourceManager>(), Mock.Of<IPdomServiceProvider>(), Mock.Of<IMediaManager>(), paths,
                Mock.Of<IThumbnailImageCache>(), xmlProcessor, logging, new KeyGenerator(), new RobustFileManager(logging),
                Mock.Of<IDiagnosticsLoggingHelper>(), new LorvinoDescriptorFactory(preferences, Mock.Of<IDefaultLorvinoTitleProvider>()));

        [Fact]
        public void ArgumentsEndingInPezAreFilesToOpenAndTheRestGoToTheBrowserRuntime()
        {
            var parser = new CoreArgumentParser();
            Assert.False(parser.HavePezFilePathArgument);

            // Arguments are split by a .pez ending, matched regardless of case, and each group
            // keeps its original order.
            parser.Parse(new[] { @"C:\decks\a.pez", "--type=renderer", "B.PEZ", "--lang=en" });

            Assert.True(parser.HavePezFilePathArgument);
            Assert.Equal(new[] { @"C:\decks\a.pez", "B.PEZ" }, parser.PezFilePaths);
            Assert.Equal(new[] { "--type=renderer", "--lang=en" }, parser.CefArguments);
        }

        [Fact]
        public void AnAppcastGivesTheUpdaterPackageForAPatchAndTheFullInstallerForANewerMinorVersion()
        {
            // {0} is filled with the version offered. Each package has its own URL, changelog and
            // checksum, so the assertions show which package was chosen.
            const string feed = "<item><version>{0}</version><updaterurl>https://updates.test/u.exe</updaterurl>" +
                                "<updaterchangelog>u.html</updaterchangelog><updaterchecksum>AB</updaterchecksum>" +
                                "<fullurl>https://updates.test/f.exe</fullurl><fullchangelog>f.html</fullchangelog>" +
                                "<fullchecksum>CD</fullchecksum><updatetype>0</updatetype></item>";
            var parser = new AppCastParser();
            // Against 5.2.1, version 5.2.7 changes only the patch number, while 5.3.0 changes the
            // minor number.
            var installed = new Version(5, 2, 1);

            var patch = parser.Parse(string.Format(feed, "5.2.7"), installed);
            Assert.Equal(new Version(5, 2, 7), patch.UpdateVersion);
            Assert.Equal("https://updates.test/u.exe", patch.DownloadUrl);
            Assert.Equal("AB", patch.CheckSum);
            // A patch update takes the updater package and its checksum and is of Normal type.
            Assert.Equal(UpdateType.Normal, patch.UpdateType);

            var minor = parser.Parse(string.Format(feed, "5.3.0"), installed);
            Assert.Equal("https://updates.test/f.exe", minor.DownloadUrl);
            Assert.Equal("f.html", minor.ChangelogUrl);
            // A newer minor version takes the full installer and its changelog and is of Critical
            // type, even though the feed's updatetype is 0.
            Assert.Equal(UpdateType.Critical, minor.UpdateType);

            // A null feed gives a null result, but an item missing its fields throws XmlException.
            Assert.Null(parser.Parse(null, installed));
            Assert.Throws<System.Xml.XmlException>(() => parser.Parse("<item><version>6.0</version></item>", installed));
        }

        [Fact]
        public async Task APresentationExportedToPezIsImportedBackAsANewPrivatePresentation()
        {
            var sourceStore = Store(Paths("source"));
            var descriptor = new LorvinoDescriptor { Lid = Lid.Create("deck1"), Oid = Oid.Create("remote1"), Title = "Quarterly", PrivacyLevel = DesktopPrivacyLevel.Hidden };
            Assert.True(await sourceStore.SaveLorvinoXmlAsync(descriptor.Lid, Xml));

            // Without a cached preview the export takes the preview the program ships.
            var resources = new Mock<IEmbeddedResourceManager>();
            // The requested name is prefixed with "NorbeTia." and read from PezFileCreator's
            // assembly into a byte array.
            resources.Setup(r => r.ReadBinaryResourceFile(It.IsAny<string>())).Returns<string>(name =>
            {
                var preview = new MemoryStream();
                typeof(PezFileCreator).Assembly.GetManifestResourceStream("NorbeTia." + name).CopyTo(preview);
                return preview.ToArray();
            });
            var creator = new PezFileCreator(new SerializationHelper(), sourceStore, Mock.Of<IThumbnailImageCache>(), Mock.Of<IMediaStore>(),
                Mock.Of<IMediaManager>(), xmlProcessor, zip, resources.Object, Mock.Of<IDiagnosticsLoggingHelper>(), files);
            // The path has no extension. CreatePezFile adds ".pez", which is why the suffix is
            // appended before the existence check.
            var pezPath = Path.Combine(root, "Quarterly copy");
            Assert.True((await creator.CreatePezFile(descriptor, pezPath, false)).Success);
            pezPath += ".pez";
            Assert.True(File.Exists(pezPath));

            var targetPaths = Paths("target");
            var targetStore = Store(targetPaths);
            // The import runs with the connection reporting offline.
            var connection = Mock.Of<IConnectionHealthChecker>(c => c.IsOnline == false);
            // The structure importer shares the target paths and store with the file importer, so
            // both write to the same place.
            var structureImporter = new PezStructureImporter(targetPaths, preferences, xmlProcessor, files, new SerializationHelper(), targetStore,
                Mock.Of<IThumbnailImageCache>(), connection, Mock.Of<IPdomServiceProvider>(), Mock.Of<IFontUpdater>(), Mock.Of<IMediaManager>());
            var status = new Mock<IImportStatusViewModel>();
            // The status view model handed out for the import session is checked at the end to
            // confirm that it received the imported descriptor.
            var importer = new PezFileImporter(zip, targetPaths, preferences, xmlProcessor, files, new SerializationHelper(), targetStore,
                Mock.Of<IThumbnailImageCache>(), connection, Mock.Of<IPdomServiceProvider>(), Mock.Of<IFontUpdater>(), Mock.Of<JalleRio.Windows.Core.Interfaces.Sync.ISyncManager>(),
                Mock.Of<ICoreDialogDisplayer>(), Mock.Of<ITranslationManager>(), Mock.Of<IViewManager>(), new Mock<JalleRio.Windows.Core.Interfaces.Logging.IImportLoggingHelper>().Object,
                Mock.Of<IMediaManager>(), Mock.Of<IImportStatusDisplayer>(d => d.AddNewImportSessionStatusViewModel() == status.Object),
                Mock.Of<ILorvinoOpener>(), structureImporter, new KeyGenerator(), Mock.Of<ILocalLorvinoCountDisplayer>(), Mock.Of<ILorvinoCountDisplayer>());

            await importer.ImportDroppedPezFile(pezPath);

            // The imported presentation keeps the source lid "deck1", and it is looked up by that
            // lid in the target store.
            var imported = targetStore.LorvinoDescriptorsClone.Find(d => d.Lid == descriptor.Lid);
            Assert.NotNull(imported);
            // The title comes from the file name, not from the XML title. The online id is
            // dropped, Hidden becomes Private, and the owner becomes the preferences user.
            Assert.Equal("Quarterly copy", imported.Title);
            Assert.Null(imported.Oid);
            Assert.Equal(DesktopPrivacyLevel.Private, imported.PrivacyLevel);
            Assert.Equal(new UserId("7"), imported.OwnerId);
            Assert.Contains("<title>Quarterly</title>", await targetStore.GetLorvinoXmlContent(descriptor.Lid));
            status.VerifySet(s => s.LorvinoDescriptor = imported);
        }

        [Fact]
        public void EachPlayTrackOfAPresentationPackedForPezKeepsItsOwnLocalSound()
        {
            var media = new Mock<IMediaManager>();
            media.Setup(m => m.CreateMediaEntity(It.IsAny<string>())).Returns<string>(url => new MediaEntity { Url = url });
            var processor = new CoreLorvinoXmlProcessor(zip, Mock.Of<IDiagnosticsLoggingHelper>(), media.Object, new HashProvider());
            // There are two local tracks, s1 and s2, each with an empty resource and each played
            // by one path step.
            const string sounds = "<zuiprezi><style /><sound><t id=\"s1\" url=\"http://local.media.example/a.mp3\" resource=\"\" />" +
                                  "<t id=\"s2\" url=\"http://local.media.example/b.mp3\" resource=\"\" /></sound>" +
                                  "<path><s><playTrack id=\"s1\" /></s><s><playTrack id=\"s2\" /></s></path></zuiprezi>";

            var packed = new System.Xml.XmlDocument();
            packed.LoadXml(processor.ConvertToPezCompatibleXml(sounds).Xml);

            // Each playTrack id is replaced by the file name of its track's url: s1 becomes a.mp3
            // and s2 becomes b.mp3.
            var tracks = packed.SelectNodes("/zuiprezi/path/s/playTrack/@id");
            Assert.Equal("a.mp3", tracks[0].Value);
            Assert.Equal("b.mp3", tracks[1].Value);
        }

        [Fact]
        public async Task TheEditorsSaveIsWrittenToThePresentationsStorageUnderTheNextVersion()
        {
            var store = Store(Paths("store"));
            // OnlineVersion 7 is what the save reply advances to 8.
            var descriptor = new LorvinoDescriptor { Lid = Lid.Create("deck2"), Title = "Plan", OnlineVersion = 7 };
            var saver = new FlashLorvinoSaver(new CefRequestResponseFactory(new CachingFileManager(files), Mock.Of<IEmbeddedResourceManager>()),
                Mock.Of<ILorvinoDescriptorFilter>(), xmlProcessor, store, Mock.Of<IThumbnailImageCache>(),
                Mock.Of<JalleRio.Windows.Core.Interfaces.Sync.ISyncManager>(), Mock.Of<IConnectionHealthChecker>(), Mock.Of<ILorvinoDescriptorSyncManager>(),
                Mock.Of<IDiagnosticsLoggingHelper>(), Mock.Of<JalleRio.Windows.Common.Services.Interfaces.ILorvinoXmlService>(),
                Mock.Of<JalleRio.Windows.Common.Services.Interfaces.IPreviewUploaderService>());
            saver.SetLorvinoDescriptor(descriptor);
            // The flag marks the presentation as needing a save, and processing the request must
            // clear it.
            descriptor.LorvinoState.XmlSaveNeeded = true;
            Assert.True(descriptor.LorvinoState.IsSaveNeeded);

            // The body is built the way the editor sends it: UTF-8 XML, zlib-compressed,
            // base64-encoded, URL-escaped, and posted as the b64_zipped_xml_content form field.
            var zipped = ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(Xml));
            var body = new CefPostDataElement();
            body.SetToBytes(Encoding.ASCII.GetBytes("b64_zipped_xml_content=" + Uri.EscapeDataString(Convert.ToBase64String(zipped))));
            var postData = new CefPostData();
            postData.Add(body);
            var request = new CefRequest { Url = "https://0701.static.lorvino.com/presentation/deck2/", Method = "POST", PostData = postData };

            // The saver must claim the request before processing it.
            Assert.True(saver.IsProcessingRequest(request));
            var response = await saver.ProcessRequestAsync(request);

            // The reply carries status 200 and the next version: 7 + 1 = 8.
            Assert.Equal("{\"status_code\": 200, \"version\": 8}", Encoding.UTF8.GetString(response.ResponseData));
            // The uncompressed XML is written to the lid's folder under the store, as
            // deck2/deck2.xml.
            Assert.Contains("<title>Quarterly</title>", File.ReadAllText(Path.Combine(root, "store", "deck2", "deck2.xml")));
            // The descriptor's hash is taken from the saved XML's hash element.
            Assert.Equal("h1", descriptor.Hash);
            Assert.False(descriptor.LorvinoState.IsSaveNeeded);
            Assert.True(File.Exists(Path.Combine(root, "store", "deck2", "prezidescriptor")));
        }

        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        public void TheProgramRunsOnlyOnAnUnexpiredLicenceThatGrantsCreatingPresentations(bool coreCreate, bool expired, bool allowed)
        {
            // Each case enables the license and puts it in trial, varying only the create feature
            // and expiry: create and unexpired is allowed, no create is refused, and expired is
            // refused.
            preferences.UserAccount = new UserAccount
            {
                UserId = new UserId("7"),
                EffectiveLicenseInformation = new LicenseInformation { IsEnabled = true, IsExpired = expired, IsInTrial = true, Features = new Features { IsCoreCreate = coreCreate } }
            };
            // The connection and scheduler mocks use DefaultValue.Mock, so their members return
            // mocks rather than null.
            var authenticator = new CoreUserAuthenticator(Mock.Of<JalleRio.Windows.Common.Services.Interfaces.IUserService>(), preferences,
                Mock.Of<JalleRio.Windows.Core.Interfaces.Logging.ILoginLoggingHelper>(), Mock.Of<ICsrfTokenProvider>(), Mock.Of<ILorvinoStore>(),
                Mock.Of<IEnvironmentInfoProvider>(), Mock.Of<IGlobalCancellationCoordinator>(), Mock.Of<ITranslationManager>(), Mock.Of<IFolderStore>(),
                Mock.Of<JalleRio.Windows.Services.Fluent.IServiceTokenStore>(), new Mock<IConnectionHealthChecker> { DefaultValue = DefaultValue.Mock }.Object, new Mock<ISchedulerHelper> { DefaultValue = DefaultValue.Mock }.Object);

            authenticator.UpdateUserAccountLicenseState(true);

            Assert.Equal(allowed, authenticator.IsUserAllowedToRunDesktop);
            // None of the three licenses makes the user a pro user.
            Assert.False(authenticator.IsProUser);
        }
    }
}
