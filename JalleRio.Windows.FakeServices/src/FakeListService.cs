/*
 * Serves the current test user's prezi list from TestUsers. Each item is marked so that most keep
 * a fixed hash while the listed ids get a new one on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using System.Threading;

namespace JalleRio.Windows.FakeServices
{
	public partial class FakeListService : IListService
	{
		public readonly HashSet<string> alwaysSyncPrezis = new HashSet<string>
		{
			"SlowDownload",
			"Dummy1",
			"Dummy2"
		};

		public FakeListService(IPreferencesDataStorage preferencesDataStorage)
		{
			// Storage is initialized only when no account is loaded. If there is still none
			// afterwards, the current test user is left unchanged.
			if (preferencesDataStorage.UserAccount == null)
			{
				preferencesDataStorage.Initialize();
			}
			if (preferencesDataStorage.UserAccount != null)
			{
				TestUsers.I.SetCurrentUserByUserId(preferencesDataStorage.UserAccount.UserId);
			}
		}

		public Task<IEnumerable<RemoteLorvino>> GetLorvinoListForRangeAsync(CancellationToken token, uint offset, uint count)
		{
			// The token, offset and count are ignored, so every call returns the whole list. Ids
			// in alwaysSyncPrezis get a random number instead of "hash", so their hash almost
			// never repeats between calls.
			var rnd = new Random();
			var ret = TestUsers.I.GetCurrentUserPrezis();
			ret.AsParallel().ForAll(x =>
			{
				x.CurrentVersion++;
				x.PitchHash = "hash";
				if (alwaysSyncPrezis.Contains(x.Id.Value))
				{
					x.PitchHash = rnd.Next().ToString();
				}
			});
			return Task.FromResult(ret.AsEnumerable());
		}
	}
}
