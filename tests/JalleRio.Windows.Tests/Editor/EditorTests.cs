using System.Threading;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.Services;
using JalleRio.Windows.Tests.Start;
using Moq;
using NorbeTia.Interfaces;
using NorbeTia.ViewModels;
using Xunit;

namespace JalleRio.Windows.Tests.Editor
{
    /// <summary>
    /// The editor as the program opens it from a presentation card: its state machine, the request
    /// handlers that serve the editor page, and its closing. The editor window is WPF: the view
    /// manager double opens the editor view model the program's factory makes.
    /// </summary>
    public class EditorTests
    {
        private readonly SimpleContainer container = ProgramContainer.Fill(c => c.Singleton<IFluentRequestFactory, StandInRequestFactory>());

        private static LorvinoDescriptor Downloaded() => new LorvinoDescriptor
        {
            Lid = Lid.Create("deck"), Oid = Oid.Create("remote1"), Title = "Plan", PrivacyLevel = DesktopPrivacyLevel.Hidden,
            IsDownloaded = true, OnlineVersion = 3, SyncedVersion = 3, CanEdit = true
        };

        private void GoOnline()
        {
            var connection = (ConnectionHealthChecker)container.GetInstance<IConnectionHealthChecker>();
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);
        }

        /// <summary>
        /// Opens the presentation's card as the home screen does and waits for the editor to show it.
        /// </summary>
        private CoreEditorViewModel Open(LorvinoDescriptor descriptor)
        {
            var factory = container.GetInstance<IObjectFactory>();
            CoreEditorViewModel editor = null;
            Mock.Get(container.GetInstance<ICoreViewManager>())
                .Setup(v => v.OpenEditorView(It.IsAny<OpenLorvinoArgs>()))
                .Returns<OpenLorvinoArgs>(args => new OpenEditorViewResult(false, editor = (CoreEditorViewModel)factory.CreateEditorVM<ICefEditorViewModel>(args.LorvinoDescriptor)));

            container.GetInstance<ILorvinoOpener>().OpenLorvinoCard(factory.CreateLorvinoCard(descriptor));

            Assert.True(SpinWait.SpinUntil(() => editor?.EditorDisplayState == EditorDisplayState.Lorvino, 5000));
            return editor;
        }

        [Fact]
        public void ADownloadedPresentationOpensOnTheEditorPage()
        {
            GoOnline();

            var editor = Open(Downloaded());

            Assert.Equal("https://editor.example/deck/edit/", editor.BrowserUrl);
            Assert.True(editor.IsEditorVisible);
        }
    }
}
