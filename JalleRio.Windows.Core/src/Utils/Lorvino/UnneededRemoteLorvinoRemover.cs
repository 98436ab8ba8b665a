/*
 * Keeps a persisted list of remote item ids to delete from the server and deletes them when asked.
 * The ids live in a concurrent bag, loaded from a per-user file on Initialize and on login and
 * emptied on logout. The bag is written back to the file after each addition and after each delete
 * pass. A delete pass drains the bag, calls the service for each id, and puts back only the ids
 * whose deletion reported failure, so they are tried again on the next pass. Dispose releases the
 * login subscription made in the constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    /// <summary>
    /// Shared creation policy: the container hands out a single instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UnneededRemoteLorvinoRemover : IUnneededRemoteLorvinoRemover
    {
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly ISerializationHelper serializationHelper;
        private readonly IFileManager fileManager;
        private readonly ILorvinoService lorvinoService;
        private readonly IUserAuthenticator userAuthenticator;

        private readonly List<IDisposable> subscriptions;

        /// <summary>
        /// Not readonly because Initialize and logout replace the whole bag; readers always see the
        /// current one.
        /// </summary>
        private ConcurrentBag<Oid> unneededLorvinoOids;

        public UnneededRemoteLorvinoRemover(
            IUserStoragePathProvider userStoragePathProvider, ISerializationHelper serializationHelper, 
            IFileManager fileManager, ILorvinoService lorvinoService, IUserAuthenticator userAuthenticator)
        {
            this.userStoragePathProvider = userStoragePathProvider;
            this.serializationHelper = serializationHelper;
            this.fileManager = fileManager;
            this.lorvinoService = lorvinoService;
            this.userAuthenticator = userAuthenticator;

            // Starts with an empty bag so calls made before login or Initialize do not hit null.
            CreateNewEmptyList();

            // From here until Dispose, login and logout events reload or clear the list.
            subscriptions = new List<IDisposable>
                                {
                                    userAuthenticator.AuthenticationResultCachedStream.Subscribe(HandleUserLoggedInStatusChanged)
                                };
        }

        public virtual void Initialize()
        {
            var lorvinoDeleteListFilePath = userStoragePathProvider.GetLorvinoDeleteListFilePath();
            string savedPrezisText = fileManager.ReadTextFile(lorvinoDeleteListFilePath);

            // When the read returns null, no deserialization is attempted and the bag starts
            // empty. A deserialized null is treated the same way on the next line.
            var savedLorvinoOids = savedPrezisText != null ? serializationHelper.Deserialize<Oid[]>(savedPrezisText) : new Oid[0];
            unneededLorvinoOids = new ConcurrentBag<Oid>(savedLorvinoOids ?? new Oid[0]);
        }

        public void Dispose()
        {
            subscriptions.DisposeAll();
            subscriptions.Clear();
        }

        public bool IsLorvinoUnneeded(LorvinoDescriptor lorvinoDescriptor)
        {
            // LINQ Contains scans a snapshot of the bag using Oid equality, so the cost grows with
            // the number of pending ids.
            return unneededLorvinoOids.Contains(lorvinoDescriptor.Oid);
        }

        public void AddUnneededRemoteLorvino(Oid oid)
        {
            // The bag allows duplicates, so adding an id twice stores and saves it twice, and a
            // delete pass then calls the service twice for it.
            unneededLorvinoOids.Add(oid);
            SaveList();
        }

        public void SaveList()
        {
            var lorvinoDeleteListFilePath = userStoragePathProvider.GetLorvinoDeleteListFilePath();

            // With no path, additions stay in memory only and are lost on logout.
            if (lorvinoDeleteListFilePath == null)
            {
                return;
            }

            // ToArray takes a snapshot, so serialization does not see concurrent additions.
            var serialized = serializationHelper.Serialize(unneededLorvinoOids.ToArray());
            
            fileManager.WriteTextFile(lorvinoDeleteListFilePath, serialized);
        }

        public virtual async Task DeleteUnneededRemotePrezisAsync()
        {
            // With an empty bag there are no service calls and no file write.
            if (unneededLorvinoOids.Any())
            {
                // Failures are held aside instead of re-added inside the loop, because TryTake
                // would hand them straight back and the loop would never end.
                var failedDeleteOids = new List<Oid>();

                Oid unneededLorvinoOid;

                // TryTake removes ids one at a time, so ids added by other callers during the pass
                // are also taken.
                while (unneededLorvinoOids.TryTake(out unneededLorvinoOid))
                {
                    // If this call throws, the pass ends. Ids already taken, including earlier
                    // failures, are not put back, and the file is not rewritten.
                    bool unneededLorvinoDeleteSuccess = await lorvinoService.DeleteRemoteLorvinoAsync(unneededLorvinoOid);

                    if (!unneededLorvinoDeleteSuccess)
                    {
                        failedDeleteOids.Add(unneededLorvinoOid);
                    }
                }

                foreach (var failedDeleteOid in failedDeleteOids)
                {
                    unneededLorvinoOids.Add(failedDeleteOid);
                }

                // Saving after the pass leaves the file holding only the ids that still need
                // deleting.
                SaveList();
            }
        }

        private void HandleUserLoggedInStatusChanged(AuthenticationResult authenticationResult)
        {
            // Authentication events other than login and logout fall through and leave the list
            // unchanged.
            switch (authenticationResult.AuthenticationEvent)
            {
                case AuthenticationEvent.UserLoggedIn:
                    Initialize();
                    return;
                case AuthenticationEvent.UserLoggedOut:
                    // Logout drops the in-memory list without saving, so the file keeps its last
                    // written contents.
                    CreateNewEmptyList();
                    return;
            }

        }

        private void CreateNewEmptyList()
        {
            unneededLorvinoOids = new ConcurrentBag<Oid>();
        }
    }
}
