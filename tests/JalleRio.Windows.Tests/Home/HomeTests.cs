/*
 * Runs home-screen flows against the program's real container. LogInAsync builds a new container,
 * swaps in the WebApiStandIn request factory, a registry mock that points storage at a temporary
 * folder, and in-memory preferences. It then registers the test account on the server, reports the
 * connection up and logs in, so every test must call it first. Tests resolve services from that
 * container, store or serve presentations, and check the cards recorded in `cards`. They wait for
 * background sync through observables bounded by Within30Seconds. Dispose cancels the work that is
 * still running and then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.PdomIntegration;
using JalleRio.Windows.Tests.Services;
using JalleRio.Windows.Tests.Start;
using Moq;
using NorbeTia.Utils.Lorvino;
using Xunit;

namespace JalleRio.Windows.Tests.Home
{
    /// <summary>
    /// The home screen's jobs as the program's container joins them, for a user logged in through the
    /// program's authenticator against the web-API stand-in. The storage root, which the program keeps
    /// in the registry, is a temporary folder; the preferences are kept in memory. The card collection
    /// is the container's double (WPF binds the real one): it hands each descriptor to the list view
    /// model's card creator and keeps the card, as the real one adds it.
    /// </summary>
    public class HomeTests : IDisposable
    {
        /// <summary>
        /// This is the smallest presentation the tests serve. After a download, the stored XML must
        /// equal it character for character.
        /// </summary>
        private const string Document = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<zuiprezi>\n  <style />\n</zuiprezi>";

        /// <summary>
        /// The GUID makes the folder unique. xUnit builds a new instance for each test, so every
        /// test gets its own storage root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "home-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This account is added to the server on login and is the owner of every presentation the
        /// tests add with AddPresentation.
        /// </summary>
        private readonly WebApiStandIn.Account anna = new WebApiStandIn.Account { Id = 42, UserName = "anna", Password = "s3cret", Email = "anna@example.org", FirstName = "Anna", LastName = "Kis", ValidUntil = "2031-05-01" };
        /// <summary>
        /// Every card created through the collection mock is appended here, in creation order.
        /// </summary>
        private readonly List<ILorvinoCardViewModel> cards = new List<ILorvinoCardViewModel>();
        /// <summary>
        /// The container and the server are set only by LogInAsync. They stay null until then,
        /// which is why Dispose uses a null-conditional call.
        /// </summary>
        private SimpleContainer container;
        private WebApiStandIn server;

        [Fact]
        public async Task TheListShowsTheStoredPresentationsAsCards()
        {
            await LogInAsync();
            var factory = container.GetInstance<ILorvinoDescriptorFactory>();
            foreach (var title in new[] { "Plan", "Budget" })
            {
                // The lid is the lowercased title, such as "plan" for "Plan". Each descriptor is
                // saved before the home view model initializes, so initialization finds both.
                var descriptor = factory.CreateLocal(Lid.Create(title.ToLowerInvariant()));
                descriptor.Title = title;
                await Store.AddAndSaveLorvinoDescriptorAsync(descriptor);
            }

            var home = (DefaultContentViewModel)container.GetInstance<IDefaultContentViewModel>();
            // After initialization, `cards` holds one card per stored descriptor, because each one
            // passes through the mocked AddOrUpdateLorvinoCard.
            await home.Initialize();

            Assert.Same(Collection, home.LorvinoListViewModel.LorvinoCardViewModels);
            // Both sides are sorted, so the check does not depend on the order in which the store
            // yields descriptors.
            Assert.Equal(new[] { "Budget", "Plan" }, cards.Select(c => c.Title).OrderBy(t => t));
        }

        /// <summary>The synchronization also downloads the listed presentation, which converts it in V8.</summary>
        [V8Fact]
        public async Task SyncNowBringsAPresentationFromTheWebIntoTheList()
        {
            await LogInAsync();
            server.AddPresentation(anna, "pqx7vlbrjs5e", "Roadmap", Document);
            // The returned instance is discarded. It is resolved only so that the list view model
            // exists in the container before the sync runs.
            container.GetInstance<ILorvinoListViewModel>();
            var sync = (SyncStatusViewModel)((HeaderViewModel)container.GetInstance<IHeaderViewModel>()).SyncStatusViewModel;
            // The subscription is made before the sync starts, so the end of the sync cannot be
            // missed. The task completes at the first status that reports inactive.
            var finished = container.GetInstance<ISyncManager>().SyncStatusChanged.FirstAsync(active => !active).ToTask();

            Assert.True(sync.IsManualSyncEnabled);
            sync.RefreshLorvinoList();
            await Within30Seconds(finished);

            Assert.True(sync.IsManualSyncEnabled);
            // Exactly one card must exist, and it is the presentation that the sync brought in.
            var card = Assert.Single(cards);
            Assert.Equal(("Roadmap", new Oid("pqx7vlbrjs5e")), (card.Title, card.LorvinoDescriptor.Oid));
            Assert.Contains(card.LorvinoDescriptor, Store.LorvinoDescriptorsClone);
        }

        [V8Fact]
        public async Task DownloadOnANotDownloadedCardStoresThePresentation()
        {
            await LogInAsync();
            server.AddPresentation(anna, "pqx7vlbrjs5e", "Roadmap", Document);
            // Only one presentation exists on the server, so the remote list has a single
            // descriptor.
            var descriptor = Assert.Single(await container.GetInstance<ILorvinoListDownloader>().DownloadRemoteLorvinoList(CancellationToken.None));
            // The card is made directly by the object factory, not through the collection, so it
            // does not appear in `cards`.
            var card = (LorvinoCardViewModel)container.GetInstance<IObjectFactory>().CreateLorvinoCard(descriptor);
            // The test listens for the descriptor's Finished event before starting, then judges
            // the download by that event's Result.
            var finished = descriptor.LorvinoState.SyncEventChanged.FirstAsync(e => e.Status == SyncStatus.Finished).ToTask();

            Assert.False(card.IsDownloaded);
            await card.SynchorizeLorvinoAsync();

            Assert.Equal(SyncResult.Succeeded, (await Within30Seconds(finished)).Result);
            Assert.True(card.IsDownloaded);
            Assert.Equal(Document, await Store.GetLorvinoXmlContent(descriptor.Lid));
        }

        [Fact]
        public async Task NewPresentationIsStoredFromTheTemplateAndOpened()
        {
            var opener = new Mock<ILorvinoOpener>();
            // These registrations run inside Fill ahead of the test's own ones. The opener mock
            // records the open call, and ExeResources lets the template be found.
            await LogInAsync(c =>
            {
                c.RegisterInstance(typeof(ILorvinoOpener), null, opener.Object);
                c.RegisterHandler(typeof(IEmbeddedResourceManager), null, k => new ExeResources(k.GetInstance<IBaseNamespaceProvider>()));
            });
            var creator = container.GetInstance<INewLorvinoCreator>();

            creator.LogSelectedFromHeader();
            await creator.CreateNewLorvinoAsync();

            var created = Assert.Single(Store.LorvinoDescriptorsClone);
            Assert.Equal(Oid.Empty, created.Oid);
            // The new presentation's content comes from the embedded template read through
            // ExeResources.
            Assert.Contains("<zuiprezi>", await Store.GetLorvinoXmlContent(created.Lid));
            // The created presentation must be opened exactly once, with a card whose descriptor
            // is the stored one.
            opener.Verify(o => o.OpenLorvinoCard(It.Is<ILorvinoCardViewModel>(c => c.LorvinoDescriptor == created)), Times.Once);
        }

        public void Dispose()
        {
            // The program's exit cancels the sync work still running, before the folder goes.
            container?.GetInstance<IGlobalCancellationCoordinator>().CancelAsync(CancellationReason.Exit).Wait();
            // The folder may not exist if nothing was stored. Recursive deletion removes the whole
            // store.
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Both properties resolve from the current container on every access, so they work only
        /// after LogInAsync.
        /// </summary>
        private ILorvinoStore Store => container.GetInstance<ILorvinoStore>();

        private ISynchronizedLorvinoCardViewModelCollection Collection => container.GetInstance<ISynchronizedLorvinoCardViewModelCollection>();

        private async Task LogInAsync(Action<SimpleContainer> first = null)
        {
            container = ProgramContainer.Fill(c =>
            {
                // The caller's registrations are made before the test's own ones.
                first?.Invoke(c);
                c.Singleton<IFluentRequestFactory, StandInRequestFactory>();
                // The registry mock returns the temporary root for the storage-root key, so all
                // user files land under `root`.
                c.RegisterInstance(typeof(IRegistryStorage), null,
                    Mock.Of<IRegistryStorage>(r => r.TryReadPerGlobalStringValue(RegistryStringStorageKeys.UserStorageRootFolder) == root));
                c.RegisterInstance(typeof(IPreferencesStorage), null, Mock.Of<IPreferencesStorage>());
            });
            // The cast holds because of the singleton registration above, and this is the same
            // server instance the program talks to.
            server = ((StandInRequestFactory)container.GetInstance<IFluentRequestFactory>()).Server;
            server.Accounts.Add(anna);
            var connection = (ConnectionHealthChecker)container.GetInstance<IConnectionHealthChecker>();
            // Connection results are fed in directly instead of probing the network, and two
            // successful results are reported.
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);
            // Mock.Get works because the container's collection is a Moq mock. The setup calls the
            // supplied creator, records the card and returns it.
            Mock.Get(Collection)
                .Setup(c => c.AddOrUpdateLorvinoCard(It.IsAny<LorvinoDescriptor>(), It.IsAny<Func<LorvinoDescriptor, ILorvinoCardViewModel>>()))
                .Returns((LorvinoDescriptor descriptor, Func<LorvinoDescriptor, ILorvinoCardViewModel> create) =>
                {
                    var card = create(descriptor);
                    cards.Add(card);
                    return card;
                });

            var authenticator = container.GetInstance<IUserAuthenticator>();
            await authenticator.LoginWithLorvinoCredentialsAsync(anna.UserName, anna.Password);
            // Checking the status here makes a failed login stop the test at this point, rather
            // than in a later assertion.
            Assert.Equal(AuthenticationEvent.UserLoggedIn, authenticator.CurrentAuthenticationStatus.AuthenticationEvent);
        }

        /// <summary>
        /// The program reads its embedded files from the entry assembly, which here is the test host:
        /// these are read from the program's own, under the same names.
        /// </summary>
        private sealed class ExeResources : IEmbeddedResourceManager
        {
            private readonly IBaseNamespaceProvider baseNamespaceProvider;

            public ExeResources(IBaseNamespaceProvider baseNamespaceProvider)
            {
                this.baseNamespaceProvider = baseNamespaceProvider;
            }

            public string ReadResourceFile(string relativePath)
            {
                // The resource name is the base namespace, a dot, then the path: with namespace
                // "A" and path "b.xml" it becomes "A.b.xml".
                var name = baseNamespaceProvider.BaseNamespace + "." + relativePath;
                // The lookup uses NewLorvinoCreator's assembly. If no resource has that name,
                // GetManifestResourceStream returns null and the StreamReader constructor throws.
                using (var reader = new StreamReader(typeof(NewLorvinoCreator).Assembly.GetManifestResourceStream(name)))
                {
                    return reader.ReadToEnd();
                }
            }

            /// <summary>
            /// Only text resources are served here, and a binary read throws.
            /// </summary>
            public byte[] ReadBinaryResourceFile(string relativePath) => throw new NotSupportedException();
        }

        private static async Task<T> Within30Seconds<T>(Task<T> task)
        {
            // WhenAny returns whichever task ends first. If the 30-second delay wins, Assert.Same
            // fails and the test stops. Otherwise the task is awaited for its result, or for its
            // exception.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(30))));
            return await task;
        }
    }
}
