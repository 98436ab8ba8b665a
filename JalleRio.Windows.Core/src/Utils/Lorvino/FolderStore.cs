/*
 * Keeps an in-memory map of folders keyed by Fid, backed by a cache file and refreshed from a
 * remote folder service. Each change calls the remote service first and edits the local map only
 * when that call reports success. After an edit, the whole map is written back to the cache file,
 * and observers or the folder-count event are notified. Synchronize rebuilds the map from scratch,
 * fetching each folder's Oids with a separate request filtered through remoteLorvinoFilter.
 * Readers and writers lock on the dictionary instance currently held in folderByFid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// The shared creation policy makes MEF supply one instance per container, so every importer
    /// sees the same folder map and observer list.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FolderStore : IFolderStore, IObservable<IEnumerable<IFolder>>
    {
        private readonly IFolderService folderService;
        private readonly ISerializationHelper serializationHelper;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly IFileManager fileManager;
        private readonly IRemoteLorvinoFilter remoteLorvinoFilter;
        private readonly IPreferencesDataStorage preferencesDataStorage;
        /// <summary>
        /// Observers registered through Subscribe; each NotifySubscribers call passes them a
        /// snapshot array of the folders.
        /// </summary>
        private readonly List<IObserver<IEnumerable<IFolder>>> observers = new List<IObserver<IEnumerable<IFolder>>>();
        /// <summary>
        /// Entries are replaced with the results of DupName or DupOids rather than being edited in
        /// place, and Synchronize swaps in a whole new dictionary.
        /// </summary>
        private Dictionary<Fid, IFolder> folderByFid = new Dictionary<Fid, IFolder>();
        /// <summary>
        /// Raised with the map's entry count after Synchronize, DeleteFolderAsync and
        /// CreateFolderAsync.
        /// </summary>
        private event Action<int> folderCountChanged;
        public FolderStore(IFolderService folderService, ISerializationHelper serializationHelper, IUserStoragePathProvider userStoragePathProvider, IFileManager fileManager, IRemoteLorvinoFilter remoteLorvinoFilter, IPreferencesDataStorage preferencesDataStorage)
        {
            this.folderService = folderService;
            this.serializationHelper = serializationHelper;
            this.userStoragePathProvider = userStoragePathProvider;
            this.fileManager = fileManager;
            this.remoteLorvinoFilter = remoteLorvinoFilter;
            this.preferencesDataStorage = preferencesDataStorage;
        }
        public IObservable<int> FolderCountChanged
        {
            get
            {
                // Each get wraps the private event in a new observable: subscribing attaches a
                // handler, disposing detaches it, and no earlier count is replayed.
                return Observable.FromEvent<int>(f => folderCountChanged += f, f => folderCountChanged -= f);
            }
        }
        public void Initialize()
        {
            // Fills the map from the cache file so folders are available before the first
            // Synchronize completes.
            LoadFromCache();
        }
        public void Clear()
        {
            lock (folderByFid)
            {
                // Empties the map in memory only; the cache file is not rewritten and the count
                // event is not raised.
                folderByFid.Clear();
            }
            NotifySubscribers();
        }
        public IDisposable Subscribe(IObserver<IEnumerable<IFolder>> observer)
        {
            return observers.SubscribeObserver(observer);
        }
        public IEnumerable<IFolder> GetFolders()
        {
            lock (folderByFid)
            {
                // ToArray copies the values under the lock, so callers can enumerate the result
                // while other threads keep changing the map.
                return folderByFid.Values.ToArray();
            }
        }

        public IFolder GetFolderFromFid(Fid fid)
        {
            IFolder folder;
            lock (folderByFid)
            {
                // TryGetValue leaves folder null for an unknown fid, so callers receive null
                // instead of an exception.
                folderByFid.TryGetValue(fid, out folder);
            }
            return folder;
        }
        public async Task<bool> Synchronize()
        {
            var remoteFolderListResult = await folderService.GetFolderListAsync();
            // A null result means the fetch failed; the current map and cache stay as they were
            // and false is returned.
            if (remoteFolderListResult != null)
            {
                // Built as a separate dictionary so readers keep seeing the previous complete map
                // until the reference swap below.
                var folders = new Dictionary<Fid, IFolder>();
                foreach (var remoteFolder in remoteFolderListResult.RemoteFolderList)
                {
                    var fid = new Fid
                    {
                        RemoteId = remoteFolder.Uuid
                    };
                    // Oids are awaited one folder at a time, so a list of N folders costs N+1
                    // service calls; when no account is stored, Creator is compared against null.
                    var folder = new Folder
                    {
                        Name = remoteFolder.Name,
                        Fid = fid,
                        Oids = await GetOidsAsync(fid),
                        IsShared = remoteFolder.IsShared,
                        GroupId = remoteFolder.MlGroupId,
                        IsOwnedByMe = remoteFolder.Creator == preferencesDataStorage.UserAccount?.UserId,
                    };
                    // Indexer assignment means a repeated Uuid in the remote list keeps the last
                    // entry instead of throwing.
                    folders[fid] = folder;
                }
                lock (folderByFid)
                {
                    folderByFid = folders;
                }
                // Order is cache write, then observers, then the count event.
                await SaveToCache();
                NotifySubscribers();
                NotifyFolderCountChanged();
                return true;
            }
            return false;
        }
        public async Task<bool> RenameFolderAsync(Fid fid, string newName)
        {
            var result = await folderService.RenameFolderAsync(fid.RemoteId, newName);
            // A failed remote rename stops here; a fid missing locally after a successful remote
            // rename still returns false.
            if (!result)
            {
                return false;
            }
            lock (folderByFid)
            {
                IFolder folder;
                if (!folderByFid.TryGetValue(fid, out folder))
                {
                    return false;
                }
                // The renamed entry is persisted below without notifying subscribers.
                folderByFid[fid] = folder.DupName(newName);
            }
            await SaveToCache();
            return true;
        }
        public async Task<bool> DeleteFolderAsync(Fid fid)
        {
            var result = await folderService.DeleteFolderAsync(fid.RemoteId);
            if (!result)
            {
                return false;
            }
            lock (folderByFid)
            {
                // Remove does nothing for an unknown fid, yet the cache is still rewritten and the
                // count event still raised.
                folderByFid.Remove(fid);
            }
            await SaveToCache();
            NotifyFolderCountChanged();
            return true;
        }
        public async Task<IFolder> CreateFolderAsync(string newFolderName)
        {
            var creationResult = await folderService.CreateFolderAsync(newFolderName);
            // A null result means creation failed, and nothing is stored locally.
            if (creationResult == null)
            {
                return null;
            }
            var fid = new Fid
            {
                RemoteId = creationResult.Uuid
            };
            // Built from the requested name rather than read back from the service; IsShared and
            // GroupId keep their defaults, while Oids are still fetched.
            var folder = new Folder
            {
                Name = newFolderName,
                Fid = fid,
                Oids = await GetOidsAsync(fid),
                IsOwnedByMe = true,
            };
            lock (folderByFid)
            {
                folderByFid[fid] = folder;
            }
            await SaveToCache();
            NotifyFolderCountChanged();
            return folder;
        }
        public virtual async Task<bool> AddLorvinoToFolderAsync(Fid fid, Oid oid, CancellationToken cancellationToken = default)
        {
            var result = await folderService.AddLorvinoToFolderAsync(fid.RemoteId, oid, cancellationToken);
            if (!result)
            {
                return false;
            }
            // Persisting and notifying only happen when the fid is known locally and the oid was
            // not already in it; the remote result is still returned.
            if (AddLorvinoToFolder(fid, oid))
            {
                await SaveToCache();
                NotifySubscribers();
            }
            return result;
        }
        public async Task<bool> AddLorvinoToFolderIfAssignedAsync(Oid oid, LorvinoState lorvinoState, CancellationToken cancellationToken)
        {
            // A state with no pending folder counts as success.
            if (lorvinoState.FolderToAddAfterUpload == null)
            {
                return true;
            }
            var result = await AddLorvinoToFolderAsync(lorvinoState.FolderToAddAfterUpload, oid, cancellationToken);
            if (result)
            {
                // Cleared only after a successful add, so a failed attempt can be retried with the
                // same state.
                lorvinoState.FolderToAddAfterUpload = null;
            }
            return result;
        }
        public async Task<bool> RemoveLorvinoFromFolderAsync(Fid fid, Oid oid)
        {
            var result = await folderService.RemoveLorvinoFromFolderAsync(fid.RemoteId, oid);
            if (!result)
            {
                return false;
            }
            IFolder folder;
            if (folderByFid.TryGetValue(fid, out folder))
            {
                // Saving and notifying only happen when an oid was actually removed.
                if (RemoveLorvinoFromFolder(folder, oid))
                {
                    await SaveToCache();
                    NotifySubscribers();
                }
            }
            return result;
        }
        public async Task DeleteLorvinoFromAllFoldersAsync(Oid oid)
        {
            // An invalid oid leaves every folder untouched.
            if (!oid.IsValid())
            {
                return;
            }
            var folderRemoved = false;
            // The values are copied into an array first because RemoveLorvinoFromFolder writes
            // back into folderByFid. Writing to a dictionary while enumerating its Values would
            // throw.
            lock (folderByFid)
            {
                var lorvinoFolders = new IFolder[folderByFid.Count];
                folderByFid.Values.CopyTo(lorvinoFolders, 0);
                foreach (var folder in lorvinoFolders)
                {
                    var result = RemoveLorvinoFromFolder(folder, oid);
                    if (result)
                    {
                        folderRemoved = true;
                    }
                }
            }
            // Saving and notifying happen after the lock is released, because C# does not allow
            // await inside a lock statement.
            if (folderRemoved)
            {
                await SaveToCache();
                NotifySubscribers();
            }
        }
        private async Task<Oid[]> GetOidsAsync(Fid fid)
        {
            var list = await folderService.GetPrezisInFolderAsync(fid.RemoteId);
            // A folder whose contents cannot be fetched still appears, with an empty Oid array.
            if (list == null)
            {
                return new Oid[0];
            }
            // Items the filter rejects are dropped before only their Ids are kept.
            return list.RemoteLorvinoList.Where(p => remoteLorvinoFilter.IsLorvinoSupported(p)).Select(p => p.Id).ToArray();
        }
        public bool IsInSharedFolder(LorvinoDescriptor lorvinoDescriptor)
        {
            var folders = GetFolders()?.ToArray();
            if (folders == null)
            {
                return false;
            }
            // True only if some folder flagged IsShared lists the descriptor's Oid; a store with
            // no folders yields false.
            return folders.Any(folder => folder.IsShared && folder.Oids.Any((Oid oid) => oid == lorvinoDescriptor.Oid));
        }
        private bool RemoveLorvinoFromFolder(IFolder folder, Oid oid)
        {
            // The filter drops every occurrence, and a shorter result signals a removal: [a, b, a]
            // without a gives [b], and 3 > 1 returns true.
            var oids = folder.Oids.Where(x => x != oid).ToArray();
            if (folder.Oids.Length > oids.Length)
            {
                // Writes the map without taking a lock itself; DeleteLorvinoFromAllFoldersAsync
                // calls it while holding the lock.
                folderByFid[folder.Fid] = folder.DupOids(oids);
                return true;
            }
            return false;
        }
        private bool AddLorvinoToFolder(Fid fid, Oid oid)
        {
            IFolder folder;
            if (folderByFid.TryGetValue(fid, out folder))
            {
                // An oid already present returns false, so the caller skips the cache write and
                // notification.
                if (!folder.Oids.Contains(oid))
                {
                    // The new oid is appended after the existing ones.
                    folderByFid[folder.Fid] = folder.DupOids(folder.Oids.Concat(new[] { oid }).ToArray());
                    return true;
                }
            }
            return false;
        }
        private void NotifySubscribers()
        {
            // GetFolders supplies a copied array, so observers never hold the live dictionary.
            observers.CallOnNexts(GetFolders());
        }
        private void NotifyFolderCountChanged()
        {
            // Reports the count at call time; the null-conditional skips the call when no handler
            // is attached.
            folderCountChanged?.Invoke(folderByFid.Values.Count);
        }
        private void LoadFromCache()
        {
            var serializationData = fileManager.ReadTextFile(userStoragePathProvider.GetFolderStorePath());
            // If deserialization yields null, the map and observers are left untouched.
            var folderList = serializationHelper.Deserialize<List<Folder>>(serializationData);
            if (folderList != null)
            {
                lock (folderByFid)
                {
                    // Refilled in place under the lock; a Fid appearing twice in the cached list
                    // keeps its later folder.
                    folderByFid.Clear();
                    foreach (var folder in folderList)
                    {
                        folderByFid[folder.Fid] = folder;
                    }
                }
                NotifySubscribers();
            }
        }
        private async Task SaveToCache()
        {
            string serializationData;
            lock (folderByFid)
            {
                // Serializing under the lock gives a consistent snapshot, and the file write runs
                // after the lock is released.
                serializationData = serializationHelper.Serialize(folderByFid.Values.ToList());
            }
            await fileManager.WriteTextFileAsync(userStoragePathProvider.GetFolderStorePath(), serializationData);
        }
    }
}
