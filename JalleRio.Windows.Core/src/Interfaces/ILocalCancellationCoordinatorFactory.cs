/*
 * MEF-exported factory that produces an ILocalCancellationCoordinator for a given
 * CancellationReason; IGlobalCancellationCoordinator extends it.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ILocalCancellationCoordinatorFactory
    {
        ILocalCancellationCoordinator GetLocalCancellationCoordinator(CancellationReason reason);
    }
}
