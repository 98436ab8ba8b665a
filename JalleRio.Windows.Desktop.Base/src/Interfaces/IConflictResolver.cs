/*
 * MEF-exported contract that asynchronously resolves a conflict for a Lorvino descriptor in the
 * main window.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface IConflictResolver
    {
        Task ResolveConflictInMainWindowAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
