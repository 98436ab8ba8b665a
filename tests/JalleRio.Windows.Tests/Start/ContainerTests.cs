using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.Services;
using NorbeTia.Interfaces;
using NorbeTia.ViewModels;
using Xunit;

namespace JalleRio.Windows.Tests.Start
{
    /// <summary>
    /// The services of the main window as the program's container hands them out.
    /// </summary>
    public class ContainerTests
    {
        [Fact]
        public void TheMainWindowsServicesResolveWithoutALoopAndSingletonsAreShared()
        {
            var container = ProgramContainer.Fill();

            // Single fails the test if the main shell gets a second constructor.
            foreach (var parameter in typeof(CoreMainShellViewModel).GetConstructors().Single().GetParameters())
            {
                Assert.NotNull(container.GetInstance(parameter.ParameterType, null));
            }

            var objectFactory = container.GetInstance<IObjectFactory>();
            // A descriptor with only a Lid and a title is enough for the factory to build a card.
            Assert.NotNull(objectFactory.CreateLorvinoCard(new LorvinoDescriptor { Lid = Lid.Create("deck"), Title = "Plan" }));
            Assert.NotNull(container.GetInstance<IApplicationFinalizer>());

            // Both interfaces must give back the same auto-updater object.
            Assert.Same(container.GetInstance<ICoreAutoUpdaterManager>(), container.GetInstance<IAutoUpdateManager>());
            // Two requests for the sync manager must give back the same instance, so it is a
            // singleton.
            Assert.Same(container.GetInstance<ILorvinoDescriptorSyncManager>(), container.GetInstance<ILorvinoDescriptorSyncManager>());
            Assert.NotNull(container.GetInstance<IFontResourceLoader>());
            Assert.NotNull(container.GetInstance<ICefToNativeMessageProcessor>());
            Assert.NotNull(container.GetInstance<IShareLoggingHelper>());
            Assert.NotNull(container.GetInstance<ICollaborateService>());
            Assert.NotNull(container.GetInstance<IPresentDialogViewModel>());
            Assert.NotNull(container.GetInstance<IPerformanceLoggingHelper>());
        }

        [Fact]
        public void TranslatedTextsAnswer()
        {
            var container = ProgramContainer.Fill();

            // The title text takes the deck's title as an argument; its Value must not be empty.
            Assert.False(string.IsNullOrEmpty(container.GetInstance<I18n>().DeleteLorvinoTitle("Plan").Value));
            Assert.False(string.IsNullOrEmpty(container.GetInstance<ITranslationManager>().GetTranslation("MigrationInProgress")));
        }

        [Fact]
        public async Task AWrongPasswordShowsTheLoginScreensAlert()
        {
            var container = ProgramContainer.Fill(c => c.Singleton<IFluentRequestFactory, StandInRequestFactory>());
            var connection = (ConnectionHealthChecker)container.GetInstance<IConnectionHealthChecker>();
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);

            // At this point the start view model's active item must be the login screen, or the
            // cast fails.
            var login = (LoginViewModel)((StartViewModel)container.GetInstance<IStartViewModel>()).ActiveItem;
            login.UserName = "anna";
            login.Password = "wrong";
            await login.Login();

            Assert.True(login.IsAlertMessageVisible);
            // The alert must show the translated login-failed text.
            Assert.Equal(container.GetInstance<I18n>().LoginFailedMessage.Value, login.AlertMessage.Value);
            // The progress indicator must be hidden again after the failed login.
            Assert.False(login.IsProgressVisible);
        }
    }
}
