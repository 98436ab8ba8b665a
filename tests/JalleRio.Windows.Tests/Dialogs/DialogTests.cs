/*
 * Drives the program's dialogs through a fresh container per test. Each test resolves the main
 * shell, whose `DialogStackViewModel` is where shown dialogs land. It starts a dialog through a
 * displayer, importer, resolver or updater manager, and then answers the dialog the way its view
 * would: by clicking a button, setting `DialogResult` or calling `Close`. The test then awaits the
 * pending task, or checks the mocks it registered over the program's services. The static
 * constructor makes pack URIs parse without WPF. The update test runs a shell script and polls for
 * the marker file it creates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Dialogs;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;
using JalleRio.Windows.Tests.Start;
using Moq;
using NorbeTia.Interfaces;
using NorbeTia.Models;
using NorbeTia.Models.Update;
using NorbeTia.Utils.IO;
using NorbeTia.ViewModels.Dialogs;
using NorbeTia.ViewModels.Update;
using Xunit;

namespace JalleRio.Windows.Tests.Dialogs
{
    /// <summary>
    /// Message boxes and dialogs as the program's container joins them: shown on the main window's
    /// dialog stack, answered as their views answer them.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// WPF registers the scheme of its pack URIs (the terms-of-use icon is one) when it loads,
        /// as a generic authority; under Mono no WPF loads.
        /// </summary>
        static DialogTests()
        {
            // `UriParser.Register` throws if the scheme is already known, so it is registered only
            // once per process; -1 means no default port.
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        [Fact]
        public async Task AnsweringTheTermsOfUseLetsTheMainWindowGoOnToTheHome()
        {
            // `DefaultValue.Mock` makes the home's members return mocks instead of null, so the
            // shell can use them.
            var home = new Mock<IHomeViewModel> { DefaultValue = DefaultValue.Mock };
            var container = ProgramContainer.Fill(c => c.RegisterInstance(typeof(IHomeViewModel), null, home.Object));
            var shell = (MainShellViewModel)container.GetInstance<IMainShellViewModel>();

            // The activation stays pending while the terms-of-use box waits for an answer, as the
            // next assertions check.
            var activation = shell.ActivateScreen(MainShellViewModel.ScreenActivationType.ActivateLorvinoList);

            var termsOfUse = (IMessageBoxViewModel)shell.DialogStackViewModel.TopMostDialog;
            Assert.False(activation.IsCompleted);
            // Cancelling is the answer that lets activation go on: afterwards `Initialize` runs
            // once on the home and the stack is empty.
            termsOfUse.CancelButton.Click();
            await activation;
            home.Verify(h => h.Initialize(), Times.Once);
            Assert.False(shell.DialogStackViewModel.HasAnyDialog);
        }

        [Fact]
        public async Task ACommonDialogsResultSetAsItsViewSetsItAnswersTheDialog()
        {
            var container = ProgramContainer.Fill();
            var shell = (MainShellViewModel)container.GetInstance<IMainShellViewModel>();

            // The task stays pending until the dialog shown on the stack gets a result.
            var answer = container.GetInstance<ICoreDialogDisplayer>().ShowPezImportConflictAsync(new Uri("file:///thumbnail.png"));
            var dialog = (ICommonDialogViewModel)shell.DialogStackViewModel.TopMostDialog;
            // The keyboard flag is set before the result, so the returned result still carries it.
            dialog.IsDialogClosedUsingTheKeyboard = true;
            // `Fallback` is turned into `ImportAsNew` by the displayer, as asserted below.
            dialog.DialogResult = CommonUserAction.Fallback;

            var result = await answer;
            Assert.Equal(PezImportConflictAction.ImportAsNew, result.SelectedAction);
            Assert.True(result.IsDialogClosedUsingTheKeyboard);
        }

        [Fact]
        public async Task ImportingAnywayInTheMissingMediaDialogRetriesTheImportWithoutTheMedia()
        {
            var container = ProgramContainer.Fill();
            var shell = (MainShellViewModel)container.GetInstance<IMainShellViewModel>();
            var importer = (PezFileImporter)container.GetInstance<IPezFileImporter>();
            var session = new Mock<IPezImportSession>();
            // Only a call with `true` is set up; it reports a successful import.
            session.Setup(s => s.ImportPezFile(true)).ReturnsAsync(new PezFileImportResult(true));

            // An `AssetNotFoundInRepo` failure makes the importer show a dialog. Answering it with
            // `Default` (import anyway) must retry exactly once with `true`.
            var import = importer.HandleImportFailed(session.Object, new PezFileImportResult(PezFileImportError.AssetNotFoundInRepo), Mock.Of<IImportStatusViewModel>(), "s1");
            ((ICommonDialogViewModel)shell.DialogStackViewModel.TopMostDialog).DialogResult = CommonUserAction.Default;
            await import;

            session.Verify(s => s.ImportPezFile(true), Times.Once);
        }

        /// <summary>
        /// The default button is "Retry" and the cancel button "Close"; the awaited result tells
        /// which one answered.
        /// </summary>
        private static async Task<MessageBoxResult> AskToRetry(IDialogDisplayer dialogs) =>
            await dialogs.ShowMessageBoxAsync("Try again?".ToStaticI18nString(), "Failed".ToStaticI18nString())
                .WithDefaultButton("Retry".ToStaticI18nString()).WithCancelButton("Close".ToStaticI18nString());

        [Fact]
        public async Task AMessageBoxClosedThroughItsWindowAnswersItsCancelButtonUnlessOneWasClicked()
        {
            var container = ProgramContainer.Fill();
            var stack = ((MainShellViewModel)container.GetInstance<IMainShellViewModel>()).DialogStackViewModel;
            var dialogs = container.GetInstance<IDialogDisplayer>();

            // Not awaited yet, so the box stays on top of the stack until it is closed below.
            var closed = AskToRetry(dialogs);
            // The message box's window calls Close when it is closed, after a click too.
            stack.TopMostDialog.Close();
            Assert.True((await closed).IsCancelSelected);

            // The task is dropped; this time the answer is read from the box itself.
            _ = AskToRetry(dialogs);
            var box = (IMessageBoxViewModel)stack.TopMostDialog;
            box.DefaultButton.Click();
            // Closing after the click leaves the clicked default button as the answer.
            box.Close();
            // The answer read after the window has closed.
            Assert.True((await box.WaitForResultAsync()).IsDefaultSelected);
        }

        [Fact]
        public void ClosingTheClosableDialogsKeepsTheFirstThatCannotBeClosedAndThoseBelowIt()
        {
            var container = ProgramContainer.Fill();
            var stack = ((MainShellViewModel)container.GetInstance<IMainShellViewModel>()).DialogStackViewModel;
            var kept = new Mock<IDialogViewModelBase>();
            var closable = new Mock<IDialogViewModelBase>();
            // Only this mock reports itself closable; `kept` answers false, Moq's default for a
            // bool.
            closable.Setup(d => d.IsAutomaticallyClosable).Returns(true);
            // `kept` is pushed first, so `closable` lies on top of it.
            stack.PushDialog(kept.Object);
            stack.PushDialog(closable.Object);

            // Closes from the top down and stops at `kept`, the first dialog that cannot be
            // closed.
            container.GetInstance<IDialogDisplayer>().CloseAllClosableDialogs();

            Assert.Same(kept.Object, stack.TopMostDialog);
            closable.Verify(d => d.Close(), Times.Once);
            kept.Verify(d => d.Close(), Times.Never);
        }

        [Fact]
        public void TheDiskSpaceDialogOfTheMigrationShowsOnTheMainWindow()
        {
            var container = ProgramContainer.Fill();
            var shell = (MainShellViewModel)container.GetInstance<IMainShellViewModel>();

            // Not awaited: the dialog is already on the stack once the call returns.
            container.GetInstance<ICoreDialogDisplayer>().ShowMigrationFailedInsufficientDiskSpaceAsync();

            Assert.IsType<InsufficientDiskSpaceForMigrationViewModel>(shell.DialogStackViewModel.TopMostDialog);
        }

        [Fact]
        public async Task KeepingBothInTheConflictDialogGivesTheResolverThatChoice()
        {
            var copier = new Mock<ILorvinoCopier>();
            var container = ProgramContainer.Fill(c => c.RegisterInstance(typeof(ILorvinoCopier), null, copier.Object));
            IDialogViewModelBase shown = null;
            // Records the dialog the displayer raises, so the test can answer it without the main
            // shell.
            container.GetInstance<ICoreDialogDisplayer>().DialogRequested.Subscribe(dialog => shown = dialog);
            var descriptor = new LorvinoDescriptor { Lid = Lid.Create("deck"), Title = "Plan" };

            // The resolver's dialog has been raised by the time this call returns, so `shown` is
            // set.
            var resolution = container.GetInstance<ICoreConflictResolver>().ResolveConflictInEditorAsync(descriptor);
            ((CoreConflictResolutionViewModel)shown).DialogResult = CoreConflictResolutionStrategy.KeepBoth;

            Assert.Equal(CoreConflictResolutionStrategy.KeepBoth, await resolution);
            // `KeepBoth` makes the resolver ask the copier for a synced copy of the same
            // descriptor.
            copier.Verify(c => c.MakeASyncedCopyAsync(descriptor));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UpdatingStartsTheDownloadedUpdaterAndRemindingLaterDoesNot(bool update)
        {
            // A fresh folder per run holds the updater script and the marker it creates.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var started = Path.Combine(folder, "started");
            var updaterPath = Path.Combine(folder, "updater.sh");
            // The script only touches the marker file, so the file's existence shows the updater
            // was started; it needs a Unix shell.
            File.WriteAllText(updaterPath, "#!/bin/sh\ntouch '" + started + "'\n");
            // Makes the script executable, and waits so the flag is set before anything runs it.
            Process.Start("chmod", "+x " + updaterPath).WaitForExit();
            var downloaded = new DownloadedUpdateInfo { InstalledVersion = new Version(1, 0), UpdateVersion = new Version(2, 0), UpdaterPath = updaterPath };
            var updater = new Mock<ICoreAutoUpdater>();
            // Nothing is ever pushed through `UpdateAvailable`, so only the manual trigger below
            // brings up the prompt.
            updater.Setup(u => u.UpdateAvailable).Returns(Observable.Never<DownloadedUpdateInfo>());
            // The manual trigger reads this as the update that is already downloaded.
            updater.Setup(u => u.LatestDownloadedUpdateInfo).Returns(downloaded);
            var container = ProgramContainer.Fill(c => c.RegisterInstance(typeof(ICoreAutoUpdater), null, updater.Object));
            UpdateViewModel prompt = null;
            // `Mock.Get` works because the container's view manager is a Moq mock. The setup keeps
            // the prompt view model and answers with its `DialogResult`.
            Mock.Get(container.GetInstance<ICoreViewManager>())
                .Setup(v => v.ShowApplicationUpdaterView(It.IsAny<IUpdateViewModel>()))
                .Returns<IUpdateViewModel>(viewModel => (prompt = (UpdateViewModel)viewModel).DialogResult);

            // The prompt is captured during this call, before the branches below use it.
            container.GetInstance<ICoreAutoUpdaterManager>().TriggerUpdateManually();
            if (update)
            {
                try
                {
                    prompt.Update();
                }
                catch (FileNotFoundException)
                {
                    // The answer shuts the program down through WPF's Application, which Mono
                    // lacks; the program's exit then runs its finalizer, as below.
                }
            }
            else
            {
                prompt.RemindMeLater();
            }
            // Exiting runs the program's finalizer, which starts the updater only when the user
            // chose to update.
            container.GetInstance<IApplicationFinalizer>().Exit(false);

            // Waits up to 10 s when a launch is expected and 1 s otherwise, checking every 50 ms.
            var deadline = DateTime.UtcNow.AddSeconds(update ? 10 : 1);
            while (!File.Exists(started) && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
            }
            Assert.Equal(update, File.Exists(started));
            Directory.Delete(folder, true);
        }
    }
}
