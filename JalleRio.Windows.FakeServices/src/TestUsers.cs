using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
    /// <summary>
    /// The users of an acceptance-test run: names, ids, the one password they share, and each
    /// user's account and remote presentations, made once and then kept, so changes made by the
    /// fakes last. The fakes answer for CurrentUser. A user's id is its place in UserNames plus one.
    /// </summary>
    public class TestUsers
    {
        public const string PitchPrefix = "pitch-";

        private static readonly string[] UserNames =
        {
            "sync", "folder", "pitch-folder", "pitch-template", "pitch-template-with-org-templates",
            "pitch-template-with-org-templates-retry", "pitch-google", "pitch-google-minus", "pitch-link",
            "pitch-analytics", "pitch-analytics-error", "pitch-viewer-id-off", "pitch-onboarding",
            "pitch-onboarding-noanalytics", "pitch-onboarding-noanalytics-onelink", "pitch-onboarding-hasanalytics-onelink"
        };

        /// <summary>
        /// Presentation ids and titles by user; a user not listed here gets PitchPrezis.
        /// </summary>
        private static readonly Dictionary<string, (string Id, string Title)[]> PrezisByUser = new Dictionary<string, (string, string)[]>
        {
            { "sync", new[] { ("ConflictLorvino", "Conflict"), ("SlowDownload", "SlowDownload"), ("Dummy1", "Dummy1"), ("Dummy2", "Dummy2"),
                ("SuperSlowDownload", "SuperSlowDownload"), ("Uploadchanges", "Uploadchanges"), ("qpylu6b6uk_9", "qpylu6b6uk_9"), ("Failing_2D_NotOwned", "Failing_2D_NotOwned") } },
            { "folder", new[] { ("folder1", "folder1"), ("folder2", "folder2") } },
            { "pitch-folder", new[] { ("pitch-folder1", "pitch-folder1"), ("pitch-folder2", "pitch-folder2") } }
        };

        private static readonly (string Id, string Title)[] PitchPrezis = { ("pitch-owned", "OWNED-LORVINO"), ("pitch-boxfish", "Boxfish test lorvino") };

        /// <summary>
        /// Made after the data above, which its constructor reads.
        /// </summary>
        public static TestUsers I { get; } = new TestUsers();

        private readonly ConcurrentDictionary<string, UserAccountWithJson> accounts = new ConcurrentDictionary<string, UserAccountWithJson>();

        private readonly ConcurrentDictionary<string, List<RemoteLorvino>> prezis = new ConcurrentDictionary<string, List<RemoteLorvino>>();

        public string CurrentUser { get; set; } = UserNames[0];

        public ICollection<string> ValidUserNames => UserNames;

        public string Password => "password";

        public string FolderTestUserId => GetUserIdByKey("folder").Value;

        /// <summary>
        /// The licences are empty: the userauth marker file of FakeUserService sets their fields.
        /// </summary>
        public UserAccountWithJson CurrentUserAccount => accounts.GetOrAdd(CurrentUser, name => new UserAccountWithJson
        {
            UserId = GetUserIdByKey(name),
            UserName = name,
            Email = name + "@test.example",
            Pitch = new LicenseInformation(),
            Core = new LicenseInformation()
        });

        /// <summary>
        /// Pitch presentations carry schema "2", the version of the pitch default document; the
        /// others "0".
        /// </summary>
        public List<RemoteLorvino> GetCurrentUserPrezis()
        {
            return prezis.GetOrAdd(CurrentUser, name => (PrezisByUser.TryGetValue(name, out var list) ? list : PitchPrezis)
                .Select(p => new RemoteLorvino { Id = Oid.Create(p.Id), Title = p.Title, Schema = HasPitchPrefix(p.Id) ? "2" : "0" })
                .ToList());
        }

        /// <summary>
        /// An unknown key gives the invalid id 0.
        /// </summary>
        public UserId GetUserIdByKey(string key)
        {
            return UserId.Create(Array.IndexOf(UserNames, key) + 1);
        }

        /// <summary>
        /// An id of no test user leaves the current user as it is.
        /// </summary>
        public void SetCurrentUserByUserId(UserId userId)
        {
            var index = userId.IntegerValue - 1;
            if (index >= 0 && index < UserNames.Length)
            {
                CurrentUser = UserNames[index];
            }
        }

        public static bool HasPitchPrefix(string oid)
        {
            return oid.StartsWith(PitchPrefix, StringComparison.Ordinal);
        }

        public static string TrimPitchPrefix(string oid)
        {
            return HasPitchPrefix(oid) ? oid.Substring(PitchPrefix.Length) : oid;
        }
    }
}
