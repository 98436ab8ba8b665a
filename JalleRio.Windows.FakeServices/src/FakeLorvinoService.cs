/*
 * Answers presentation requests with fixed records. Creation works only for titles in Prezis and
 * builds the Oid from the title and the overview URL from ThumbnailBaseUrl plus the mapped file
 * name. GetRemoteLorvinoAsync returns a full record for "ConflictLorvino". For any other oid it
 * reports private until SetPrivacyAsync has run once, and public after that.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
	public class FakeLorvinoService : ILorvinoService
	{
		public Task<bool> DeleteRemoteLorvinoAsync(Oid oid)
		{
			return Task.FromResult(true);
		}

		public Task<bool> RenameRemoteLorvinoAsync(Oid oid, string newTitle)
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// Static, so the first SetPrivacyAsync call on any instance flips it for the rest of the
		/// process; nothing sets it back to true.
		/// </summary>
		private static bool privacyGetFirstTime = true;

		/// <summary>
		/// Keys are exact titles, and the value is the file name appended to ThumbnailBaseUrl.
		/// </summary>
		private static readonly Dictionary<string, string> Prezis = new Dictionary<string, string>
		{
			{"Copy of Conflict", "viewerTestLorvino.png"},
			{"Copy of MEDIA-TEST", "mediaTestLorvino.png"}
		};

		public const string ThumbnailBaseUrl = "https://cdn.static.example/preview/";

		/// <summary>
		/// The default title is not a key, so calling without a title throws; the method is not
		/// async, so the exception is thrown directly rather than inside the returned task.
		/// </summary>
		public Task<RemoteLorvinoV4> CreateRemoteLorvinoAsync(string schemaVersion, DesktopPrivacyLevel privacyLevel, CancellationToken cancellationToken, string title = "Untitled presentation")
		{
			if (!Prezis.ContainsKey(title))
			{
				throw new NotImplementedException();
			}
			return Task.FromResult(new RemoteLorvinoV4
			{
				Oid = Oid.Create(title),
				PreviewUrls = new PreviewUrls
				{
					Overview = ThumbnailBaseUrl + Prezis[title]
				}
			});
		}

		public Task<RemoteLorvino> GetRemoteLorvinoAsync(Oid oid)
		{
			// "ConflictLorvino" always returns a full record owned by the "sync" test user.
			if (oid.Value == "ConflictLorvino")
			{
				return Task.FromResult(new RemoteLorvino
				{
					Copyright = true,
					CreatedAt = new DateTime(2014, 08, 05, 12, 26, 24),
					CurrentVersion = 2,
					Description = string.Empty,
					Id = Oid.Create("ConflictLorvino"),
					ModifiedAt = new DateTime(2014, 08, 05, 12, 27, 52),
					OwnerId = TestUsers.I.GetUserIdByKey("sync"),
					Public = true,
					ShowcaseProhibited = false,
					UserPermissions = new RemoteLorvinoUserPermissions
					{
						CanDelete = true,
						CanEdit = true
					},
					PreviewUrls = new RemoteLorvinoPreviewUrls
					{
						LargerOverview = "https://cdn.static.example/preview/viewerTestLorvino.png"
					},
					Title = "Conflict"
				});
			}
			// Only Public is set here; every other field keeps its default.
			if (privacyGetFirstTime)
			{
				return Task.FromResult(new RemoteLorvino
				{
					Public = false
				});
			}
			return Task.FromResult(new RemoteLorvino
			{
				Public = true
			});
		}

		public Task<bool> SetPrivacyAsync(Oid oid, bool isPublic)
		{
			// oid and isPublic are ignored, so even a request to make the item private makes later
			// reads report public.
			privacyGetFirstTime = false;
			return Task.FromResult(true);
		}
	}
}
