/*
 * Moves a Lorvino between synced and local storage, with each direction as its own awaitable
 * method, under the IFunctionality contract.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoRelocator : IFunctionality
    {
        Task MoveToSyncedAsync(LorvinoDescriptor lorvinoDescriptor);
        Task MoveToLocalAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
