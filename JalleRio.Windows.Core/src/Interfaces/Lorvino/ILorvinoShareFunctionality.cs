/*
 * Shares a Lorvino asynchronously, or synchronously in the editor opened at a given ShareSection,
 * and logs when sharing is selected from the context menu.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoShareFunctionality : IFunctionality
    {
        void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor);
        Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor);
        void ShareLorvinoInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection initialShareSection);
    }
}
