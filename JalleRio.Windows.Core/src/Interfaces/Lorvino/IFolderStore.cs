/*
 * Keeps the user's folders. Subscribers to the store itself receive folder collections, and
 * FolderCountChanged publishes counts. Initialize, Clear and Synchronize manage its contents. The
 * async methods create, rename and delete folders and add or remove Lorvinos by Fid and Oid, and
 * most of them report their outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IFolderStore : IObservable<IEnumerable<IFolder>>
    {
        IObservable<int> FolderCountChanged { get; }

        void Initialize();

        void Clear();

        IEnumerable<IFolder> GetFolders();

        Task<bool> Synchronize();

        Task<bool> RenameFolderAsync(Fid fid, string newName);

        Task<bool> DeleteFolderAsync(Fid fid);

        Task<IFolder> CreateFolderAsync(string newFolderName);

        Task<bool> AddLorvinoToFolderAsync(Fid fid, Oid oid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the LorvinoState, and its CancellationToken is required here, unlike in
        /// AddLorvinoToFolderAsync, where the token defaults.
        /// </summary>
        Task<bool> AddLorvinoToFolderIfAssignedAsync(Oid oid, LorvinoState lorvinoState, CancellationToken cancellationToken);

        Task<bool> RemoveLorvinoFromFolderAsync(Fid fid, Oid oid);

        Task DeleteLorvinoFromAllFoldersAsync(Oid oid);

        bool IsInSharedFolder(LorvinoDescriptor lorvinoDescriptor);
    }
}
