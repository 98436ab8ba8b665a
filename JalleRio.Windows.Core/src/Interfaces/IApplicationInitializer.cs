/*
 * MEF-exported contract that adds a cancellable async InitializeApplication to the members
 * inherited from IUserValidityChecker.
 */
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IApplicationInitializer : IUserValidityChecker
    {
        Task InitializeApplication(CancellationToken cancellationToken);
    }
}
