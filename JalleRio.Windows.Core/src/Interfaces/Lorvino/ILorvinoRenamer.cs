/*
 * Renames the Lorvino described by a LorvinoDescriptor asynchronously, and also carries the
 * ILoggingFunctionality members.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoRenamer : ILoggingFunctionality
    {
        Task RenameLorvinoAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
