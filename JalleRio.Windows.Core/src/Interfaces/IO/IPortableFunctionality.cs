/*
 * Like IPdfFileExporter, combines IFunctionality and ILoggingFunctionality with context-menu
 * logging, but here the export call is async. MEF-exported.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IPortableFunctionality : IFunctionality, ILoggingFunctionality
    {
        void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor);
        Task ExportToPortableAsync(LorvinoDescriptor lorvinoDescriptor);
    }
}
