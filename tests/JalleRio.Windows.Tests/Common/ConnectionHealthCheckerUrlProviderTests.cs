using System.ComponentModel.Composition.Hosting;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Utils;
using Xunit;

namespace JalleRio.Windows.Tests.Common
{
    public class ConnectionHealthCheckerUrlProviderTests
    {
        [Fact]
        public void TheContainerHandsOutOneSharedProviderOfTheHealthCheckUrl()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(ConnectionHealthCheckerUrlProvider).Assembly));

            var provider = container.GetExportedValue<IConnectionHealthCheckerUrlProvider>();

            Assert.Equal("https://desktopassets.example/healthcheck/v1", provider.UrlToCheck);
            Assert.Same(provider, container.GetExportedValue<IConnectionHealthCheckerUrlProvider>());
        }
    }
}
