/*
 * MEF contract that uploads preview bytes for an item identified by Oid. The call can be cancelled
 * and returns success as a bool.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IPreviewUploaderService
    {
        Task<bool> UploadAsync(Common.Models.Oid oid, byte[] base64Previews, CancellationToken cancellationToken);
    }
}
