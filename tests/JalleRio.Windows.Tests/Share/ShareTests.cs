using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.Services;
using JalleRio.Windows.Tests.Start;
using Moq;
using NorbeTia.ViewModels.Dialogs;
using Xilium.CefGlue;
using Xunit;

namespace JalleRio.Windows.Tests.Share
{
    /// <summary>
    /// The share and present dialogs as the editor opens them: its interop request goes through the
    /// program's handler, share functionality and dialog displayer to the dialog's view model, whose
    /// services talk to the web-API stand-in. The request waits until the dialog closes.
    /// </summary>
    public class ShareTests
    {
        private readonly WebApiStandIn.Account anna = new WebApiStandIn.Account { Id = 42, UserName = "anna", Password = "s3cret", Email = "anna@example.org", FirstName = "Anna", LastName = "Kis", ValidUntil = "2031-05-01" };
        /// <summary>
        /// The second account; its email is the address invited as a collaborator.
        /// </summary>
        private readonly WebApiStandIn.Account bela = new WebApiStandIn.Account { Id = 43, UserName = "bela", Password = "pw", Email = "bela@example.org", FirstName = "Béla", LastName = "Nagy", ValidUntil = "2031-05-01" };
        /// <summary>
        /// The one descriptor instance handed to the interop handler; the share test reads its
        /// privacy fields afterwards, and the present test matches it by reference in the opener
        /// check.
        /// </summary>
        private readonly LorvinoDescriptor lorvino = new LorvinoDescriptor { Oid = new Oid("pqx7vlbrjs5e"), Lid = Lid.Create("deck"), Title = "Plan", CanEdit = true };
        private readonly Mock<IClipboard> clipboard = new Mock<IClipboard>();
        private readonly Mock<ILorvinoOpener> opener = new Mock<ILorvinoOpener>();
        private readonly SimpleContainer container;
        private readonly WebApiStandIn server;

        public ShareTests()
        {
            // The clipboard is WPF's; the opener is where the editor takes over.
            container = ProgramContainer.Fill(c =>
            {
                c.Singleton<IFluentRequestFactory, StandInRequestFactory>();
                c.RegisterInstance(typeof(IClipboard), null, clipboard.Object);
                c.RegisterInstance(typeof(ILorvinoOpener), null, opener.Object);
            });
            // Two successful results are fed in directly; the checker's polling is never started
            // here.
            var connection = (ConnectionHealthChecker)container.GetInstance<IConnectionHealthChecker>();
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);
            server = ((StandInRequestFactory)container.GetInstance<IFluentRequestFactory>()).Server;
            server.Accounts.AddRange(new[] { anna, bela });
        }

        private async Task LogInAsAnnaAsync()
        {
            var users = container.GetInstance<IUserService>();
            var preferences = container.GetInstance<IPreferencesDataStorage>();
            // The session must be stored in the preferences before the account call, which takes
            // it as an argument.
            preferences.SessionData = await users.LoginWithUserNameAndPasswordAsync(anna.UserName, anna.Password);
            // The selector picks the Pitch licence information for the account.
            preferences.UserAccount = await users.GetAccountForCurrentUserAsync(preferences.SessionData, a => a.Pitch);
        }

        /// <summary>
        /// Returns the dialog as soon as it is displayed, together with the interop request, which
        /// stays pending until the dialog closes.
        /// </summary>
        private async Task<(T Dialog, Task<CefRequestResponse> Request)> RequestFromTheEditorAsync<T>(string url)
        {
            var handler = container.GetInstance<IFlashInteropServiceHandler>();
            handler.SetLorvinoDescriptor(lorvino);
            var shown = new TaskCompletionSource<T>();
            // The subscription is made before the request starts, so a dialog shown at once is not
            // missed; only dialogs of type T complete the source.
            using (container.GetInstance<IDialogDisplayer>().DialogRequested.OfType<T>().Subscribe(shown.SetResult))
            {
                // Task.Run keeps the handler off the test's thread, so the test can drive the
                // dialog while the request waits.
                var request = Task.Run(() => handler.ProcessRequestAsync(new CefRequest { Url = url, Method = "GET" }));
                return (await shown.Task, request);
            }
        }

        private static void UntilLoaded(CoreShareDialogViewModel share)
        {
            // Polls for up to 10 seconds and fails the test if the dialog is still initializing
            // after that.
            Assert.True(SpinWait.SpinUntil(() => !share.InitializingSharingDialog, 10000));
        }

        [Fact]
        public async Task TheShareDialogAppliesAPrivacyThroughTheShareServiceAndCopiesTheLink()
        {
            await LogInAsAnnaAsync();
            var (share, request) = await RequestFromTheEditorAsync<CoreShareDialogViewModel>("https://interop_service/simple_share/");
            UntilLoaded(share);
            // The privacy the dialog loads before any change is made.
            Assert.Equal(OnlinePrivacyLevels.Private, share.SelectedOnlinePrivacy);

            await share.ApplyNewPrivacyAndCopyright(OnlinePrivacyLevels.Public, true);
            share.CopyLorvinoLink(true);
            share.Close();
            // Awaiting the request after Close makes sure the handler has finished before the
            // checks below.
            await request;

            var sharing = server.Sharings[lorvino.Oid.Value];
            Assert.Equal(("public", true), (sharing.Privacy, sharing.Copyright));
            Assert.Equal((DesktopPrivacyLevel.PrivateCopyrighted, true), (lorvino.PrivacyLevel, lorvino.Copyright));
            Assert.Equal(OnlinePrivacyLevels.Public, share.AppliedOnlinePrivacyLevel);
            // The copied link carries the descriptor's Oid, pqx7vlbrjs5e, after /s/.
            clipboard.Verify(c => c.SetText("https://lorvino.com/s/pqx7vlbrjs5e?utm_campaign=share&utm_medium=copy&rc=ex0share"));
        }

        [Fact]
        public async Task InvitingAnAddressAddsACollaboratorAndAWrongAddressGivesTheError()
        {
            await LogInAsAnnaAsync();
            var (share, request) = await RequestFromTheEditorAsync<CoreShareDialogViewModel>("https://interop_service/simple_share/collab/");
            UntilLoaded(share);
            var collaborators = (CoreCollaboratorListViewModel)share.CollaboratorListViewModel;

            // The address has no @, so the add button stays disabled; inviting anyway shows the
            // invalid-email error instead.
            collaborators.UserToAdd = "bela.example.org";
            Assert.False(collaborators.IsAddEnabled);
            await collaborators.InviteCollaborator();
            Assert.True(collaborators.EmailIsNotValidErrorMessageVisible);

            collaborators.UserToAdd = bela.Email;
            Assert.True(collaborators.IsAddEnabled);
            await collaborators.InviteCollaborator();
            share.Close();
            await request;

            Assert.Equal(new[] { (bela.Email, "Béla Nagy"), (anna.Email, "Anna Kis") }, collaborators.CollaboratorItems.Select(c => (c.Email, c.Name)));
            // The count includes anna as well as the invited bela.
            Assert.Equal(2, collaborators.NumberOfCollaborators);
            Assert.Equal("1", server.Sharings[lorvino.Oid.Value].Invited[bela.Email]);
        }

        [Fact]
        public async Task StartingARemotePresentationFromThePresentDialogAsksTheOpener()
        {
            // No login is needed for the present dialog.
            var (present, request) = await RequestFromTheEditorAsync<PresentDialogViewModel>("https://interop_service/present/");

            Assert.True(present.StartEnabled);
            present.CloseAndRequestPresentRemotely();
            await request;

            // The opener must receive the same descriptor that was given to the handler, exactly
            // once.
            opener.Verify(o => o.StartRemotePresentation(lorvino), Times.Once);
        }
    }
}
