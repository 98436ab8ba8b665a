using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Sync
{
    /// <summary>
    /// A sync command that uploads a local presentation to the cloud; the object factory creates it per presentation.
    /// </summary>
    [InheritedExport]
    public interface IUploadCommand : ISyncCommand
    {
    }
}
