/*
 * Shares a Lorvino by link, either as an awaitable call or as a synchronous editor call, and shows
 * details for a descriptor.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoShareViaLinkFunctionality : ILoggingFunctionality, IFunctionality
    {
        Task ShareViaLinkAsync(LorvinoDescriptor lorvinoDescriptor);

        void ShareViaLinkInEditor(LorvinoDescriptor lorvinoDescriptor);

        void ShowDetails(LorvinoDescriptor descriptor);
    }
}
