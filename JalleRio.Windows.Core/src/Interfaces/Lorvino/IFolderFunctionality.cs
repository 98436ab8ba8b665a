/*
 * Assigns a Lorvino to a folder asynchronously, and through ILoggingFunctionality it also carries
 * that interface's logging members.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IFolderFunctionality : ILoggingFunctionality
    {
        Task AssignToFolderAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
