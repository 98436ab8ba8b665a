/*
 * Adds an async CancelAsync(reason) to the local coordinator factory. Only the factory interface
 * carries [InheritedExport].
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface IGlobalCancellationCoordinator : ILocalCancellationCoordinatorFactory
    {
        Task CancelAsync(CancellationReason reason);
    }
}
