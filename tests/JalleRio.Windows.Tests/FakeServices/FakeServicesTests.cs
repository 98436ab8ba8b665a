/*
 * Checks two in-memory fakes. The user fake accepts a login only for a known test user key paired
 * with the shared test password, and after that it reads that user's account. The list fake lists
 * presentations for the user whose id the preferences storage reports, and it changes their
 * versions on each call.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.FakeServices;
using Moq;
using Xunit;

namespace JalleRio.Windows.Tests.FakeServices
{
    public class FakeServicesTests
    {
        [Fact]
        public async Task OnlyAValidTestUserWithThePasswordLogsInAndItsAccountIsRead()
        {
            var users = new FakeUserService();

            // "folder" is a TestUsers key, so the shared password logs it in and a non-null result
            // comes back.
            Assert.NotNull(await users.LoginWithUserNameAndPasswordAsync("folder", TestUsers.I.Password));
            // A known key with a wrong password yields null, as does an unknown key with the right
            // password on the next line.
            Assert.Null(await users.LoginWithUserNameAndPasswordAsync("pitch-link", "wrong"));
            Assert.Null(await users.LoginWithUserNameAndPasswordAsync("nobody", TestUsers.I.Password));

            // The two failed logins leave the current user unchanged, so the account read here is
            // still the one from the first login.
            var account = await users.GetAccountForCurrentUserAsync(null, a => a.Pitch);
            Assert.Equal("folder", account.UserName);
            Assert.Equal(TestUsers.I.GetUserIdByKey("folder"), account.UserId);
            // The selector passed here picks which license object becomes the effective one, so
            // both properties hold the same instance.
            Assert.Same(account.Pitch, account.EffectiveLicenseInformation);
        }

        [Fact]
        public async Task TheStoredUsersPresentationsAreListedWithTheVersionBumpedOnEachListing()
        {
            // The storage mock's UserAccount carries the id of the "sync" test user, and the list
            // fake lists presentations for that user.
            var storage = Mock.Of<IPreferencesDataStorage>(p => p.UserAccount == new UserAccount { UserId = TestUsers.I.GetUserIdByKey("sync") });
            IListService list = new FakeListService(storage);

            // Each listing is reduced to an id-to-(version, hash) map so that two listings can be
            // compared presentation by presentation.
            var first = (await list.GetLorvinoListForRangeAsync(CancellationToken.None, 0)).ToDictionary(p => p.Id.Value, p => (p.CurrentVersion, p.PitchHash));
            var second = (await list.GetLorvinoListForRangeAsync(CancellationToken.None, 0)).ToDictionary(p => p.Id.Value, p => (p.CurrentVersion, p.PitchHash));

            Assert.Equal("sync", TestUsers.I.CurrentUser);
            Assert.Contains("ConflictLorvino", first.Keys);
            // Every presentation's version rises by exactly one between the listings, for example
            // from 3 to 4.
            Assert.All(first, p => Assert.Equal(p.Value.CurrentVersion + 1, second[p.Key].CurrentVersion));
            Assert.Equal("hash", second["Uploadchanges"].PitchHash);
            Assert.NotEqual("hash", second["Dummy1"].PitchHash);
        }
    }
}
