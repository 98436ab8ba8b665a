/*
 * Exercises the core's presentation store, remote list download, download and upload commands,
 * conflict handling, copy and rename, and two threading helpers. Most tests run against a fresh
 * CoreEnvironment that is disposed when the test ends. Each test writes presentations into the
 * environment's folders first, then calls env.Store.Initialize() and reads the loaded descriptors
 * back through LorvinoDescriptorsClone. Collaborators outside the job under test are Moq mocks.
 * CreateDownloadCommand builds the download command through SyncCommandFactory, with mocks that
 * make the downloaded text "<online/>" at version 5 with hash "hash".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Font;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Lorvino;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Core.Utils.Sync.CreationArgs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using Moq;
using Xunit;

namespace JalleRio.Windows.Tests.Core
{
    public class CoreJobTests
    {
        [Fact]
        public async Task StoreLoadsDescriptorsFromItsFolderAndDeletesACorruptOne()
        {
            using (var env = new CoreEnvironment())
            {
                env.WritePresentation(env.SyncedDescriptor("good", "o1", "Deck"), "<lorvino/>");
                env.WritePresentation(new LorvinoDescriptor { Lid = Lid.Create("broken") }, null);

                await env.Store.Initialize();

                var loaded = Assert.Single(env.Store.LorvinoDescriptorsClone);
                Assert.Equal("Deck", loaded.Title);
                Assert.True(loaded.IsDownloaded);
                Assert.False(Directory.Exists(env.FolderOf(Lid.Create("broken"))));
            }
        }

        /// <summary>
        /// The account is set before Initialize so that loading sees the upload block. Only the
        /// descriptor marked Public is expected in the store; the other keeps whatever privacy
        /// level SyncedDescriptor gives it.
        /// </summary>
        [Fact]
        public async Task StoreLoadsOnlyPublicDescriptorsWhileTheAccountsUploadsAreBlocked()
        {
            using (var env = new CoreEnvironment())
            {
                var shown = env.SyncedDescriptor("shown", "o1", "Public deck");
                shown.PrivacyLevel = DesktopPrivacyLevel.Public;
                env.WritePresentation(shown, "<lorvino/>");
                env.WritePresentation(env.SyncedDescriptor("hidden", "o2", "Hidden deck"), "<lorvino/>");
                env.Preferences.UserAccount = new UserAccount { UserId = new UserId("user"), Core = new LicenseInformation { IsUploadBlocked = true } };

                await env.Store.Initialize();

                Assert.Equal("Public deck", Assert.Single(env.Store.LorvinoDescriptorsClone).Title);
            }
        }

        /// <summary>
        /// The store is initialized before the processor is built, so o1 is already known and is
        /// updated, while o2 is new. The returned list keeps the server's order. o1's OnlineVersion
        /// is expected to become 3, and o2 gets a "prezidescriptor" file in its own folder.
        /// </summary>
        [Fact]
        public async Task RemoteListDownloadAddsNewAndUpdatesExistingDescriptors()
        {
            using (var env = new CoreEnvironment())
            {
                env.WritePresentation(env.SyncedDescriptor("known", "o1", "Old title"), "<lorvino/>");
                await env.Store.Initialize();
                var listService = new Mock<IListService>();
                // The range 0 to uint.MaxValue asks for the whole list in one call.
                listService.Setup(s => s.GetLorvinoListForRangeAsync(It.IsAny<CancellationToken>(), 0u, uint.MaxValue))
                    .ReturnsAsync(new[] { Remote("o1", "New title", 3), Remote("o2", "Shared deck", 1) });
                var processor = new RemoteLorvinoProcessor(env.Store, new LorvinoDescriptorFilter(env.Store),
                    Mock.Of<IChildWindowStatusMonitor>(), new SyncCommandList(), env.DescriptorFactory);
                var downloader = new LorvinoListDownloader(listService.Object, processor, env.Logging, Mock.Of<IUnneededRemoteLorvinoRemover>());

                var listed = await downloader.DownloadRemoteLorvinoList(CancellationToken.None);

                Assert.Equal(new[] { "New title", "Shared deck" }, listed.Select(d => d.Title));
                Assert.Equal(3u, env.Store.LorvinoDescriptorsClone.Single(d => d.Oid == new Oid("o1")).OnlineVersion);
                var added = env.Store.LorvinoDescriptorsClone.Single(d => d.Oid == new Oid("o2"));
                Assert.True(File.Exists(Path.Combine(env.FolderOf(added.Lid), "prezidescriptor")));
            }
        }

        [Fact]
        public async Task DownloadCommandFromTheFactoryStoresThePresentation()
        {
            using (var env = new CoreEnvironment())
            {
                var descriptor = await AddSyncedAsync(env);
                var command = CreateDownloadCommand(env, descriptor);

                var result = await command.ExecuteAsync(CancellationToken.None);

                Assert.Equal(SyncResult.Succeeded, result);
                Assert.Equal("<online/>", File.ReadAllText(Path.Combine(env.FolderOf(descriptor.Lid), "deck.xml")));
                Assert.Equal(5u, descriptor.SyncedVersion);
                Assert.Equal("hash", descriptor.UploadedHash);
                Assert.Contains("\"hash\"", File.ReadAllText(Path.Combine(env.FolderOf(descriptor.Lid), "prezidescriptor")));
            }
        }

        [Fact]
        public async Task UploadRetriesTheXmlUploadAfterARetryableFailure()
        {
            using (var env = new CoreEnvironment())
            {
                // SignInAsync returns the environment's server fake, whose counters the assertions
                // below read.
                var server = await env.SignInAsync();
                var xmlService = env.Container.GetInstance<ILorvinoXmlService>();
                var oid = new Oid("o1");
                // Online, the copy of the last upload; on disk, the presentation edited since.
                await xmlService.UploadLorvinoXmlAsync(oid, env.Container.GetInstance<ICompressionLibrary>().CompressWithZlibAndConvertToBase64("<zuiprezi><hash>h0</hash></zuiprezi>"));
                var edited = env.SyncedDescriptor("deck", "o1", "Deck");
                edited.SyncedVersion = edited.OnlineVersion = 1;
                edited.UploadedHash = "h0";
                edited.Hash = "h1";
                env.WritePresentation(edited, "<zuiprezi><title>Edited</title><hash>h1</hash></zuiprezi>");
                await env.Store.Initialize();
                var descriptor = env.Store.LorvinoDescriptorsClone.Single();
                // The refusal is armed only after the seeding upload above, so that upload is not
                // the one refused.
                server.WritesToRefuse = 1;

                var command = env.Container.GetInstance<IObjectFactory>().CreateUploadCommand(descriptor, false);
                var result = await command.ExecuteAsync(CancellationToken.None);

                Assert.Equal(SyncResult.Succeeded, result);
                // Zero here shows the refused write was actually attempted before the retry went
                // through.
                Assert.Equal(0, server.WritesToRefuse);
                Assert.Equal(new[] { "policy-42" }, server.LobbyPolicies);
                Assert.Equal("h1", (await xmlService.GetOnlineLorvinoXmlHashAsync(oid)).Hash);
                Assert.Equal(2u, descriptor.SyncedVersion);
                Assert.Equal("h1", descriptor.UploadedHash);
            }
        }

        [Fact]
        public async Task ConflictIsSignalledAndTheOnlineVersionRunsAsPrioritySync()
        {
            // The mocked executor replaces the container's ISyncCommandExecutor, which lets the
            // test count pause and resume calls.
            var executor = new Mock<ISyncCommandExecutor>();
            // Never means subscribers to ActivityChanged receive no activity changes from this
            // executor.
            executor.Setup(e => e.ActivityChanged).Returns(Observable.Never<bool>());
            using (var env = new CoreEnvironment(c => c.RegisterInstance(typeof(ISyncCommandExecutor), null, executor.Object)))
            {
                // Edited since the last upload, and a newer version online.
                var changed = env.SyncedDescriptor("deck", "o1", "Deck");
                changed.Hash = "edited";
                changed.UploadedHash = "uploaded";
                changed.SyncedVersion = 4;
                changed.OnlineVersion = 5;
                env.WritePresentation(changed, "<lorvino/>");
                await env.Store.Initialize();
                var descriptor = env.Store.LorvinoDescriptorsClone.Single();
                var commands = env.Container.GetInstance<ISyncCommandList>();
                var syncManager = env.Container.GetInstance<ISyncManager>();
                // A concurrent queue is used because the priority command finishes asynchronously
                // while the test thread later reads the events.
                var events = new System.Collections.Concurrent.ConcurrentQueue<SyncEvent>();
                descriptor.LorvinoState.SyncEventChanged.Subscribe(events.Enqueue);

                await syncManager.AddPrioritySynchronizationAsync(descriptor);
                Assert.Contains(events, e => e.Action == SyncAction.Conflict && e.Result == SyncResult.UploadFailedBecauseOfConflict);
                // A conflict must leave both the normal and the priority queues empty.
                Assert.False(commands.IsAnyCommandQueued || commands.IsAnyPriorityCommandQueued);

                // Keeping the online version queues its download as a priority command.
                syncManager.AddPriorityCommand(CreateDownloadCommand(env, descriptor));

                // The test expects exactly three pause calls on this one mock, and below it waits
                // up to 20 seconds for the same count of Resume calls.
                executor.Verify(e => e.PauseIfNotPriority(), Times.Exactly(3));
                // Once the priority command has finished, the paused executors are resumed.
                Assert.True(SpinWait.SpinUntil(() => executor.Invocations.Count(i => i.Method.Name == "Resume") == 3, 20000));
                Assert.False(commands.IsAnyPriorityCommandQueued);
                // Of the events that report a finished status, the last one must carry the
                // download's success.
                Assert.Equal(SyncResult.Succeeded, events.Last(e => e.Status == SyncStatus.Finished).Result);
                Assert.True(File.Exists(Path.Combine(env.FolderOf(descriptor.Lid), "deck.xml")));
            }
        }

        [Fact]
        public async Task CopyAndRenameOfAPresentation()
        {
            using (var env = new CoreEnvironment())
            {
                var original = await AddSyncedAsync(env);
                // DefaultValue.Mock makes the view model's members return mocks instead of null.
                var list = new Mock<ILorvinoListViewModel> { DefaultValue = DefaultValue.Mock };
                var copier = new LorvinoCopier(env.Store, Mock.Of<ILorvinoFilterProvider>(), list.Object, Mock.Of<ISyncManager>(), Mock.Of<I18n>(), env.Logging);

                var copy = await copier.MakeACopyAsync(original, "Deck copy");

                Assert.NotEqual(original.Lid, copy.Lid);
                Assert.True(copy.IsCurrentlyLocal());
                Assert.Equal("<lorvino/>", File.ReadAllText(Path.Combine(env.FolderOf(copy.Lid), copy.Lid.Value + ".xml")));
                Assert.Equal(2, env.Store.LorvinoDescriptorsClone.Count);

                var lorvinoService = new Mock<ILorvinoService>();
                // The setup matches only this Oid with "Renamed", so another title or Oid would
                // return false.
                lorvinoService.Setup(s => s.RenameRemoteLorvinoAsync(original.Oid, "Renamed")).ReturnsAsync(true);
                var renamer = new LorvinoRenamer(
                    new LorvinoDescriptorSyncManager(env.Store, lorvinoService.Object, env.Logging, Mock.Of<ILorvinoListDownloader>(), env.Connection, env.Capabilities),
                    new PermissionHandler(), env.Connection, list.Object,
                    new Mock<ILorvinoStatusViewModelGetter<ILorvinoCardViewModel, Lid>> { DefaultValue = DefaultValue.Mock }.Object, env.Store, env.Logging);
                // The title is changed on the descriptor before RenameLorvinoAsync; the rename
                // call itself takes only the descriptor.
                original.Title = "Renamed";

                await renamer.RenameLorvinoAsync(original);

                lorvinoService.Verify(s => s.RenameRemoteLorvinoAsync(original.Oid, "Renamed"), Times.Once);
                Assert.False(original.IsRenamed);
                Assert.Contains("Renamed", File.ReadAllText(Path.Combine(env.FolderOf(original.Lid), "prezidescriptor")));
            }
        }

        [Fact]
        public async Task WorkThatFailedBeforeACancelDoesNotKeepTheCoordinatorsBlocked()
        {
            var global = new GlobalCancellationCoordinator();
            var failing = global.GetLocalCancellationCoordinator(CancellationReason.Exit);
            var other = global.GetLocalCancellationCoordinator(CancellationReason.Exit);
            Action<CancellationToken> fail = _ => throw new IOException();
            await failing.ExecuteUntilCompletionOrCancellationAsync(fail);
            await other.ExecuteUntilCompletionOrCancellationAsync(_ => { });

            await Assert.ThrowsAsync<AggregateException>(() => global.CancelAsync(CancellationReason.Exit));

            var ran = 0;
            await failing.ExecuteUntilCompletionOrCancellationAsync(_ => ran++);
            await other.ExecuteUntilCompletionOrCancellationAsync(_ => ran++);
            Assert.Equal(2, ran);
        }

        [Fact]
        public async Task AWaitForTheLockThatIsCancelledGetsNoReleaserAndLeavesTheHolderAlone()
        {
            var asyncLock = new JalleRio.Windows.Core.Utils.Threading.AsyncLock();
            var holder = await asyncLock.LockAsync(CancellationToken.None);
            using (var waiting = new CancellationTokenSource())
            {
                var wait = asyncLock.LockAsync(waiting.Token);
                waiting.Cancel();
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => wait);
            }

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => asyncLock.LockAsync(new CancellationToken(true)));
            var next = asyncLock.LockAsync(CancellationToken.None);
            Assert.False(next.IsCompleted);
            holder.Dispose();
            (await next).Dispose();
        }

        /// <summary>
        /// Builds the server's view of a presentation, with a fixed schema of "1".
        /// </summary>
        private static RemoteLorvino Remote(string oid, string title, uint version) =>
            new RemoteLorvino { Id = new Oid(oid), Title = title, CurrentVersion = version, Schema = "1" };

        /// <summary>
        /// Seeds one synced presentation (Lid "deck", Oid "o1", title "Deck") and returns it as the
        /// store loaded it.
        /// </summary>
        private static async Task<LorvinoDescriptor> AddSyncedAsync(CoreEnvironment env)
        {
            env.WritePresentation(env.SyncedDescriptor("deck", "o1", "Deck"), "<lorvino/>");
            await env.Store.Initialize();
            return env.Store.LorvinoDescriptorsClone.Single();
        }

        /// <summary>
        /// Timers run on the default scheduler, while UI-scheduled work runs at once on the calling
        /// thread.
        /// </summary>
        private static ISchedulerHelper Scheduler() =>
            Mock.Of<ISchedulerHelper>(s => s.TimerScheduler == System.Reactive.Concurrency.Scheduler.Default && s.UIScheduler == ImmediateScheduler.Instance);

        /// <summary>
        /// Font downloads report success and thumbnail refreshes return a fixed file URI. The xml
        /// service passed in is the same one the factory uses.
        /// </summary>
        private static LorvinoSyncUtility SyncUtility(CoreEnvironment env, ILorvinoXmlService xmlService)
        {
            var fonts = Mock.Of<IFontUpdater>(f => f.DownloadMissingFontsAsync(It.IsAny<IEnumerable<string>>(), It.IsAny<CancellationToken>())
                                                   == Task.FromResult(new DownloadMissingFontsResult { IsSucceeded = true }));
            var thumbnails = Mock.Of<IThumbnailImageCache>(t => t.RefreshPreviewThumbnailWithoutThrottlingAsync(It.IsAny<Lid>(), It.IsAny<string>(), It.IsAny<CancellationToken>())
                                                                == Task.FromResult(new Uri("file:///thumbnail.png")));
            return new LorvinoSyncUtility(MediaManager(), fonts, Mock.Of<IMediaStore>(), env.Files, thumbnails,
                Mock.Of<ICompressionLibrary>(), xmlService, env.Logging);
        }

        /// <summary>
        /// Any media check reports an empty list of media entities.
        /// </summary>
        private static IMediaManager MediaManager() =>
            Mock.Of<IMediaManager>(m => m.CheckMediaAvailability(It.IsAny<Lid>(), It.IsAny<IEnumerable<string>>(), It.IsAny<IEnumerable<string>>()) == new List<MediaEntity>());

        /// <summary>The download command as the program creates it, through the sync command factory.</summary>
        private static ISyncCommand CreateDownloadCommand(CoreEnvironment env, LorvinoDescriptor descriptor)
        {
            // The download mock answers only for this descriptor's Oid.
            var xmlService = Mock.Of<ILorvinoXmlService>(s => s.DownloadLorvinoXmlWithExceptionsAsync(descriptor.Oid, It.IsAny<CancellationToken>())
                                                              == Task.FromResult(new LorvinoXml("<online/>", 5, "hash")));
            // The chain runs "<online/>" to "<converted/>", which parses to a document with empty
            // font and media lists.
            var pdom = Mock.Of<IPdomServiceProvider>(p =>
                p.ConvertXmlAsync("<online/>") == Task.FromResult(new ConvertedXmlResult { Xml = "<converted/>" }) &&
                p.ParseXmlAsync("<converted/>") == Task.FromResult(new PdomObject { FontFileNames = new string[0], MediaAssets = new MediaAsset[0] }));
            // The factory gets its own SyncCommandList and GlobalCancellationCoordinator, separate
            // from the container's. Create is called through the IObjectFactory interface type.
            IObjectFactory<ISyncCommand, DownloadCommandCreationArgs> factory = new SyncCommandFactory(xmlService, env.Store, Mock.Of<IDiagnosticsLoggingHelper>(),
                pdom, MediaManager(), Mock.Of<IThumbnailImageCache>(), env.Logging, new SyncCommandList(), env.Keys, SyncUtility(env, xmlService),
                Scheduler(), new GlobalCancellationCoordinator(), env.Files);
            return factory.Create(new DownloadCommandCreationArgs(descriptor));
        }
    }
}
