/*
 * MEF-exported PDF export contract that combines IFunctionality and ILoggingFunctionality with two
 * synchronous descriptor-based calls.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IPdfFileExporter : IFunctionality, ILoggingFunctionality
    {
        void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor);
        void ExportToPdf(LorvinoDescriptor lorvinoDescriptor);
    }
}
