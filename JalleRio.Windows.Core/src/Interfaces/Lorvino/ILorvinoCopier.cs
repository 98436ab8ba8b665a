/*
 * Copies a Lorvino and returns the descriptor of the copy. Overloads take an explicit title, and
 * the synced variant can also take the Lorvino XML.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoCopier : ILoggingFunctionality
    {
        Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor);
        Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle);
        Task<LorvinoDescriptor> MakeASyncedCopyAsync(LorvinoDescriptor lorvinoDescriptor);
        Task<LorvinoDescriptor> MakeASyncedCopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle, string lorvinoXml);
    }
}
