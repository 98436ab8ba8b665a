/*
 * Extends the desktop conflict resolver with two operations. Resolving inside the editor yields a
 * strategy, and keeping both versions returns the descriptor of the copy.
 */
using System.Threading.Tasks;
using NorbeTia.Models;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia.Interfaces
{
    public interface ICoreConflictResolver : IConflictResolver
    {
        Task<CoreConflictResolutionStrategy> ResolveConflictInEditorAsync(LorvinoDescriptor lorvinoDescriptor);

        Task<LorvinoDescriptor> KeepBothAndReturnWithCopy(LorvinoDescriptor lorvinoDescriptor);
    }
}
