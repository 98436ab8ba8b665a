/*
 * Serves folder requests from fixed in-memory data chosen by TestUsers.I.CurrentUser. Only the
 * "folder" and "pitch-folder" users see two folders, and every other user gets an empty list.
 * GetPrezisInFolderAsync rebuilds the same two-folder list to find the requested folder's
 * position. It then keeps the current user's items whose Id starts with "folder" or "pitch-folder"
 * followed by that 1-based position. Rename, delete, add and remove report success without storing
 * anything, so created or renamed folders never show up in later lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakeFolderService : IFolderService
	{
		public Task<RemoteFolderListResult> GetFolderListAsync()
		{
			// Exact, case-sensitive match on the user name; any other user, including null, gets
			// an empty but non-null list.
			if (TestUsers.I.CurrentUser != "folder" && TestUsers.I.CurrentUser != "pitch-folder")
			{
				return Task.FromResult(new RemoteFolderListResult {RemoteFolderList = new List<RemoteFolder>()});
			}

			return Task.FromResult(GetDefaultFolderList());
		}

		/// <summary>
		/// A new list is built on every call, and its order matters because GetPrezisInFolderAsync
		/// turns positions into Id prefixes.
		/// </summary>
		private RemoteFolderListResult GetDefaultFolderList()
		{
			return new RemoteFolderListResult
			{
				RemoteFolderList = new List<RemoteFolder>
				{
					new RemoteFolder
					{
						Uuid = "uuid1", Name = "Folder #1", Creator = UserId.Create(TestUsers.I.FolderTestUserId)
					},
					new RemoteFolder
					{
						Uuid = "uuid12", Name = "Folder #2", Creator = UserId.Create(TestUsers.I.FolderTestUserId)
					}
				}
			};
		}

		public Task<ListResultForFolders> GetPrezisInFolderAsync(string folderUuid)
		{
			var results = new List<RemoteLorvinoInFolder>();
			if (TestUsers.I.CurrentUser == "folder" || TestUsers.I.CurrentUser == "pitch-folder")
			{
				var defaultFolderList = GetDefaultFolderList();
				// An unknown uuid leaves selectedFolder null, IndexOf then returns -1 and the
				// result stays empty.
				var selectedFolder = defaultFolderList.RemoteFolderList.FirstOrDefault(x => x.Uuid == folderUuid);
				var index = defaultFolderList.RemoteFolderList.IndexOf(selectedFolder);
				if (index > -1)
				{
					// Example: "uuid12" sits at index 1, so Ids starting with "folder2" or
					// "pitch-folder2", ignoring case, are kept.
					results.AddRange(
						TestUsers.I.GetCurrentUserPrezis()
							.Where( x => x.Id.Value.StartsWith("folder" + (index + 1), StringComparison.OrdinalIgnoreCase) || x.Id.Value.StartsWith("pitch-folder" + (index + 1), StringComparison.OrdinalIgnoreCase))
							.Select(t => new RemoteLorvinoInFolder {Id = t.Id, Schema = t.Schema}));
				}
			}

			return Task.FromResult(new ListResultForFolders { RemoteLorvinoList = results });
		}

		public Task<bool> RenameFolderAsync(string folderUuid, string newName)
		{
			return Task.FromResult(true);
		}

		public Task<bool> DeleteFolderAsync(string folderUuid)
		{
			return Task.FromResult(true);
		}

		public Task<RemoteFolder> CreateFolderAsync(string newFolderName)
		{
			// The given name is also used as the Uuid, and the folder is not added to later
			// listings.
			return Task.FromResult(new RemoteFolder {Uuid = newFolderName, Name = newFolderName, Creator = UserId.Create(TestUsers.I.FolderTestUserId)});
		}

		public Task<bool> AddLorvinoToFolderAsync(string folderUuid, Oid oid, CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}

		public Task<bool> RemoveLorvinoFromFolderAsync(string folderUuid, Oid oid)
		{
			return Task.FromResult(true);
		}
	}
}
