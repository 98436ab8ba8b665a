/*
 * Compares a presentation with its online copy and reports whether to download, upload, do nothing
 * or resolve a conflict.
 */
using System.Threading.Tasks;
using NorbeTia.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace NorbeTia.Interfaces
{
    public interface ICoreCoeditConflictChecker
    {
        Task<CoreCoeditConflictState> CheckForOnlineChanges(LorvinoDescriptor lorvinoDescriptor);
    }
}
