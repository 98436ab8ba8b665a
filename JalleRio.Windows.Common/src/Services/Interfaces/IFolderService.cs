/*
 * MEF contract for remote folders. It lists folders and their contents by folder UUID, creates,
 * renames and deletes folders, and adds or removes an item by Oid. Calls report success as a bool
 * unless they return a model.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IFolderService
    {
        Task<RemoteFolderListResult> GetFolderListAsync();

        Task<ListResultForFolders> GetPrezisInFolderAsync(string folderUuid);

        Task<bool> RenameFolderAsync(string folderUuid, string newName);

        Task<bool> DeleteFolderAsync(string folderUuid);

        Task<RemoteFolder> CreateFolderAsync(string newFolderName);

        /// <summary>
        /// Of these calls, only adding an item accepts a CancellationToken.
        /// </summary>
        Task<bool> AddLorvinoToFolderAsync(string folderUuid, Common.Models.Oid oid, CancellationToken cancellationToken);

        Task<bool> RemoveLorvinoFromFolderAsync(string folderUuid, Common.Models.Oid oid);
    }
}
