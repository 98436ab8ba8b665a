using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// Drains the structured log queue in batches for upload.
    /// </summary>
    [InheritedExport]
    public interface IStructuredMemoryLogManager : IMemoryLogManager
    {
    }
}
