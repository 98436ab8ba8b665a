using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// The shared in-memory queue of the structured (JSON) log stream.
    /// </summary>
    [InheritedExport]
    public interface IStructuredMemoryTarget : IMemoryTarget
    {
    }
}
