/*
 * Opens the editor through the program's own opener and serves the editor page through the
 * program's request handlers. Each test gets a container with two changes. Its path provider is
 * mocked so that every presentation lives under a temporary root, in a subfolder named by its lid,
 * and web requests go to `StandInRequestFactory`. `Open` sets up the mocked view manager to build
 * the editor view model with the program's factory, starts opening a card, and spins until the
 * editor reaches the wanted state. `Serve` drives a copy of the resource handlers through CEF's
 * non-public `ProcessRequest` and `ReadResponse` by reflection and returns the body. `WithToken`
 * chains the token request and the request it points to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Ionic.Zlib;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Sync;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.Services;
using JalleRio.Windows.Tests.Start;
using Moq;
using Newtonsoft.Json.Linq;
using NorbeTia.Interfaces;
using NorbeTia.Interfaces.Lorvino;
using NorbeTia.Models;
using NorbeTia.Utils.Cef.RequestHandling;
using NorbeTia.ViewModels;
using Xilium.CefGlue;
using Xunit;

namespace JalleRio.Windows.Tests.Editor
{
    /// <summary>
    /// The editor as the program opens it from a presentation card: its state machine, the request
    /// handlers that serve the editor page, and its closing. The editor window is WPF: the view
    /// manager double opens the editor view model the program's factory makes.
    /// </summary>
    public class EditorTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));
        private readonly SimpleContainer container;

        public EditorTests()
        {
            // The program's files, the presentations among them, are kept under a temporary folder.
            var paths = new Mock<IUserStoragePathProvider>();
            // Any string-returning member of the provider that is not set up otherwise returns
            // `root`.
            paths.SetReturnsDefault(root);
            // For example, lid "deck" maps to root/deck.
            paths.Setup(p => p.GetLorvinoFilesRootPath(It.IsAny<Lid>())).Returns<Lid>(lid => Path.Combine(root, lid.Value));
            container = ProgramContainer.Fill(c =>
            {
                c.Singleton<IFluentRequestFactory, StandInRequestFactory>();
                c.RegisterInstance(typeof(IUserStoragePathProvider), null, paths.Object);
            });
        }

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// The hash repeats the title, so XML with a different title also has a different hash;
        /// `Xml("Plan")` contains `&lt;hash&gt;Plan&lt;/hash&gt;&lt;title&gt;Plan&lt;/title&gt;`.
        /// </summary>
        private static string Xml(string title) => $"<zuiprezi><style /><hash>{title}</hash><title>{title}</title></zuiprezi>";

        /// <summary>
        /// Downloaded and editable, with online and synced versions both at 3, so there is nothing
        /// to sync.
        /// </summary>
        private static LorvinoDescriptor Downloaded() => new LorvinoDescriptor
        {
            Lid = Lid.Create("deck"), Oid = Oid.Create("remote1"), Title = "Plan", PrivacyLevel = DesktopPrivacyLevel.Hidden,
            IsDownloaded = true, OnlineVersion = 3, SyncedVersion = 3, CanEdit = true
        };

        private void GoOnline()
        {
            // Two successful results bring the connection up, the same as in `CoreEnvironment`.
            var connection = (ConnectionHealthChecker)container.GetInstance<IConnectionHealthChecker>();
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);
        }

        /// <summary>
        /// Opens the presentation's card as the home screen does and waits for the editor to show it.
        /// </summary>
        private CoreEditorViewModel Open(LorvinoDescriptor descriptor) => Open(container.GetInstance<IObjectFactory>().CreateLorvinoCard(descriptor));

        /// <param name="until">The state the editor is awaited in; the presentation by default.</param>
        private CoreEditorViewModel Open(ILorvinoCardViewModel card, EditorDisplayState until = EditorDisplayState.Lorvino)
        {
            var factory = container.GetInstance<IObjectFactory>();
            CoreEditorViewModel editor = null;
            // The container's view manager is a Moq mock. Its setup builds the editor through the
            // program's factory and stores it in `editor`, which the spin below polls.
            Mock.Get(container.GetInstance<ICoreViewManager>())
                .Setup(v => v.OpenEditorView(It.IsAny<OpenLorvinoArgs>()))
                .Returns<OpenLorvinoArgs>(args => new OpenEditorViewResult(false, editor = (CoreEditorViewModel)factory.CreateEditorVM<ICefEditorViewModel>(args.LorvinoDescriptor)));

            // Opening may go on off this thread, hence the polling wait below.
            container.GetInstance<ILorvinoOpener>().OpenLorvinoCard(card);

            // `editor?.` covers the time before the view manager has been asked; the wait gives up
            // after 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => editor?.EditorDisplayState == until, 5000));
            return editor;
        }

        private class Continued : CefCallback
        {
            /// <summary>
            /// Signalled when the handler calls `Continue`, which means the response can be read.
            /// </summary>
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

            public override void Continue() => Done.Set();
        }

        /// <summary>
        /// The editor's request handlers as its browser has them for the open presentation.
        /// </summary>
        private IFlashResourceHandler Handlers(LorvinoDescriptor descriptor)
        {
            var handlers = container.GetInstance<IFlashResourceHandler>();
            handlers.SetLorvinoDescriptor(descriptor);
            return handlers;
        }

        /// <summary>
        /// Each request gets a copy of the handlers, which answers from the first handler that
        /// claims the request.
        /// </summary>
        private static string Serve(IFlashResourceHandler handlers, string method, string url, string form = null)
        {
            var request = new CefRequest { Url = url, Method = method };
            if (form != null)
            {
                var element = new CefPostDataElement();
                // Encoded as ASCII: form text escaped with `Uri.EscapeDataString` contains only
                // ASCII characters.
                element.SetToBytes(Encoding.ASCII.GetBytes(form));
                request.PostData = new CefPostData();
                request.PostData.Add(element);
            }

            var handler = handlers.Clone();
            var callback = new Continued();
            Call(handler, "ProcessRequest", request, callback);
            // Fails the test if the handler has not continued within 5 s.
            Assert.True(callback.Done.Wait(5000));
            // An unanswered request reads as empty.
            var body = new MemoryStream();
            // `ReadResponse`'s arguments: the output stream, a 4096-byte chunk size, the
            // bytes-read out value and a callback. Reflection writes the out value back into index
            // 2, so the loop ends when the call returns false or reads 0 bytes.
            var read = new object[] { body, 4096, 0, null };
            while ((bool)Call(handler, "ReadResponse", read) && (int)read[2] > 0)
            {
            }

            return Encoding.UTF8.GetString(body.ToArray());
        }

        /// <summary>
        /// These members are not public on `CefResourceHandler`, so they are looked up as
        /// non-public instance methods.
        /// </summary>
        private static object Call(CefResourceHandler handler, string name, params object[] arguments) =>
            typeof(CefResourceHandler).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, arguments);

        /// <summary>
        /// The editor asks for a service token, then sends its request where the token says.
        /// </summary>
        private static string WithToken(IFlashResourceHandler handlers, string tokenUrl, string form = null)
        {
            // The token response is JSON whose "method" and "url" fields describe the real
            // request.
            var token = JObject.Parse(Serve(handlers, "GET", tokenUrl));
            return Serve(handlers, (string)token["method"], (string)token["url"], form);
        }

        [Fact]
        public void ADownloadedPresentationOpensOnTheEditorPage()
        {
            GoOnline();

            var editor = Open(Downloaded());

            Assert.Equal("https://editor.example/deck/edit/", editor.BrowserUrl);
            Assert.True(editor.IsEditorVisible);
        }

        [Fact]
        public async Task TheEditorReadsTheOpenPresentationFromStorageAndItsSaveIsStored()
        {
            var descriptor = Downloaded();
            var handlers = Handlers(descriptor);
            // Saved through the program's store, so the read handler finds it under the
            // presentation's folder.
            Assert.True(await container.GetInstance<ICoreLorvinoStore>().SaveLorvinoXmlAsync(descriptor.Lid, Xml("Plan")));
            var read = string.Format(RemoteUrls.TokenStorageRead, "deck");

            Assert.Contains("<title>Plan</title>", WithToken(handlers, read));

            // The write request carries the XML zlib-compressed, base64-encoded and URL-escaped in
            // the `b64_zipped_xml_content` form field.
            var zipped = Convert.ToBase64String(ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(Xml("Board"))));
            var saved = WithToken(handlers, string.Format(RemoteUrls.TokenStorageWrite, "deck"), "b64_zipped_xml_content=" + Uri.EscapeDataString(zipped));

            Assert.Equal("{\"status_code\": 200, \"version\": 4}", saved);
            // Reading again returns the XML just saved, not the one stored first.
            Assert.Contains("<title>Board</title>", WithToken(handlers, read));
        }

        [Fact]
        public void TheEditorsTokenForTheUserStylesReachesTheStylesHandler()
        {
            var handlers = Handlers(Downloaded());

            var styles = JObject.Parse(WithToken(handlers, RemoteUrls.ListUserStylesTokenUrl));

            // Logged out, the style service answers an empty list.
            Assert.Equal(200, (int)styles["status_code"]);
            Assert.Empty(styles["themes"]);
        }

        [Fact]
        public async Task OnceTheCollaborationPolicyCameTheMeetingHostsAddressesMayBeReachedOnline()
        {
            // `Hostname` is the host that becomes allowed once the policy has been fetched.
            var policy = new ServiceRequestResult<CollabPolicy> { Content = new CollabPolicy { Hostname = "meeting.service.example" }, ContentAsString = "{}" };
            var meeting = new FlashMeetingServiceHandler(container.GetInstance<ICefRequestResponseFactory>(),
                Mock.Of<IMeetingService>(m => m.GetCollabPolicy(It.IsAny<Oid>()) == Task.FromResult(policy)), new SerializationHelper(),
                Mock.Of<IBinaryDownloaderService>(), Mock.Of<IMediaManager>(), Mock.Of<ILorvinoXmlService>(), Mock.Of<IShareService>());
            meeting.SetLorvinoDescriptor(Downloaded());
            // Before the policy arrives, the meeting host is not accepted.
            Assert.False(meeting.IsUrlValidForOnlineOperation("https://meeting.service.example/lobby/?id=1"));

            // Serving the collab-policy request makes the handler fetch the policy from the
            // meeting service, which teaches it the host.
            await meeting.ProcessRequestAsync(new CefRequest { Url = "https://meetingservice.presenter.example/api/meeting/collab-policy/", Method = "GET" });

            Assert.True(meeting.IsUrlValidForOnlineOperation("https://meeting.service.example/lobby/?id=1"));
        }

        [Fact]
        public void ClosingAfterAFailedSaveOffersToRetryOrToCloseAnyway()
        {
            var descriptor = Downloaded();
            var editor = Open(descriptor);
            // The editor window asks the editor whether it may close, as Caliburn's window conductor does.
            var window = new Conductor<IScreen>.Collection.OneActive();
            // The editor has to be an item of the conductor for `DeactivateItem(editor, true)` to
            // ask it whether it may close.
            window.ActivateItem(editor);
            // Virtual time: the editor's timers fire only when `AdvanceBy` moves this clock.
            var clock = new HistoricalScheduler();
            Mock.Get(container.GetInstance<ISchedulerHelper>()).Setup(s => s.TimerScheduler).Returns(clock);
            var dialogs = new List<IDialogViewModelBase>();
            container.GetInstance<IDialogDisplayer>().DialogRequested.Subscribe(dialogs.Add);
            var saves = 0;
            // Counts only the exact save call the editor sends to the page.
            editor.Subscribe(Observer.Create<JavascriptCall>(call => saves += call.Code == "document['main'].save();" ? 1 : 0));
            // With a save pending, closing asks the page to save first instead of closing at once.
            descriptor.LorvinoState.XmlSaveNeeded = true;

            // The page does not answer the save that closing asks for.
            window.DeactivateItem(editor, true);
            // Sixteen seconds of virtual time with no answer from the page leave the editor open,
            // in the failed-save state, with the save dialog shown.
            clock.AdvanceBy(TimeSpan.FromSeconds(16));

            Assert.Contains(editor, window.Items);
            Assert.Equal(EditorDisplayState.SaveLorvinoBeforeClosingFailed, editor.EditorDisplayState);
            var dialog = Assert.IsType<SaveLorvinoDialogViewModel>(Assert.Single(dialogs));
            Assert.Same(editor, dialog.EditorViewModel);

            dialog.RetrySave();
            // One save came from the close and one from the retry.
            Assert.Equal(2, saves);
            clock.AdvanceBy(TimeSpan.FromSeconds(16));
            // The retried save also goes unanswered and fails again.
            Assert.Equal(EditorDisplayState.SaveLorvinoBeforeClosingFailed, editor.EditorDisplayState);

            // Closing anyway removes the editor from the window and deactivates it, even though
            // nothing was saved.
            dialog.CloseAnyway();

            Assert.DoesNotContain(editor, window.Items);
            Assert.False(editor.IsActive);
        }

        [Fact]
        public void TheEditorReloadsWhenThePageAsksForIt()
        {
            var descriptor = Downloaded();
            var editor = Open(descriptor);
            var calls = new List<string>();
            editor.Subscribe(Observer.Create<JavascriptCall>(call => calls.Add(call.Code)));

            // The page's reload request reaches the editor through the shared handlers.
            Serve(Handlers(descriptor), "POST", "https://interop_service/lorvino_reload/");

            // The reload is exactly one JavaScript call that replaces the location with the editor
            // URL.
            Assert.Equal(new[] { "window.location.replace('https://editor.example/deck/edit/');" }, calls);
            Assert.False(editor.IsReloadNeeded);
            Assert.Equal(EditorDisplayState.Lorvino, editor.EditorDisplayState);
        }

        [Fact]
        public void APresentationWhoseUploadIsQueuedOpensOnTheEditorPage()
        {
            GoOnline();
            var descriptor = Downloaded();
            var card = container.GetInstance<IObjectFactory>().CreateLorvinoCard(descriptor);
            // The upload is marked as queued before the editor opens.
            descriptor.LorvinoState.SignalSyncEvent(new SyncEvent(SyncAction.Upload, SyncStatus.InLine));

            var editor = Open(card);

            Assert.Equal("https://editor.example/deck/edit/", editor.BrowserUrl);
        }

        [Fact]
        public void AConflictedPresentationOpensOnTheConflictDialogAndIsNotDownloaded()
        {
            GoOnline();
            var descriptor = Downloaded();
            // Changed here since its last upload, and online since its last download.
            descriptor.Hash = "changed";
            descriptor.UploadedHash = "uploaded";
            // 4 is ahead of the synced version 3, and the hash differs from the uploaded one, so
            // both sides have changed.
            descriptor.OnlineVersion = 4;
            var card = container.GetInstance<IObjectFactory>().CreateLorvinoCard(descriptor);
            var dialogs = new List<IDialogViewModelBase>();
            container.GetInstance<IDialogDisplayer>().DialogRequested.Subscribe(dialogs.Add);
            var syncs = new List<SyncEvent>();
            descriptor.LorvinoState.SyncEventChanged.Subscribe(syncs.Add);

            Open(card, EditorDisplayState.Conflict);

            // The conflict dialog is raised asynchronously, after the editor reaches the conflict
            // state.
            Assert.True(SpinWait.SpinUntil(() => dialogs.Count > 0, 5000));
            var dialog = Assert.IsType<CoreConflictResolutionViewModel>(Assert.Single(dialogs));
            // No download was started for the conflicted presentation.
            Assert.DoesNotContain(syncs, e => e.Action == SyncAction.Download);

            // Cancelling ends the opening, which the test waits for.
            dialog.DialogResult = CoreConflictResolutionStrategy.Cancel;
        }
    }
}
