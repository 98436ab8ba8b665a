using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// Drains the GlassBox log queue in batches for upload.
    /// </summary>
    [InheritedExport]
    public interface IGlassBoxMemoryLogManager : IMemoryLogManager
    {
    }
}
