using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    /// <summary>
    /// A sync command that downloads a presentation into the local store; the object factory creates it per presentation.
    /// </summary>
    [InheritedExport]
    public interface IDownloadCommand : ISyncCommand
    {
    }
}
