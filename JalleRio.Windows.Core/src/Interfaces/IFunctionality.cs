/*
 * Minimal capability flag; IPdfFileExporter and IPortableFunctionality extend it below.
 */
namespace JalleRio.Windows.Core.Interfaces
{
    public interface IFunctionality
    {
        bool IsAvailable { get; }
    }
}
