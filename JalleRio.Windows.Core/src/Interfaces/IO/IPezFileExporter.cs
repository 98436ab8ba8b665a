/*
 * Contract for exporting a descriptor asynchronously, plus a separate call that logs that the
 * export was picked from a context menu.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public interface IPezFileExporter :IFunctionality
    {
        void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor);

        Task ExportToPezAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
