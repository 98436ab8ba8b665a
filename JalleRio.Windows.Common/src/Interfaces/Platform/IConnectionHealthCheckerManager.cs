/*
 * MEF-exported contract with a single awaitable call that starts the connection health checker.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    [InheritedExport]
    public interface IConnectionHealthCheckerManager
    {
        Task StartConnectionHealthChecker();
    }
}
