/*
 * MEF-exported contract, via InheritedExport, that supplies a base namespace string.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface IBaseNamespaceProvider
    {
        string BaseNamespace { get; }
    }
}
