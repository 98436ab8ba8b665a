/*
 * Implements IUserService without any network calls, answering from the shared TestUsers.I object
 * and two marker files in the temp folder. Logins check a user name and password, or a single
 * accepted token, then set TestUsers.I.CurrentUser and return a session whose cookies last one
 * day; failed logins return a completed task holding null. Account lookups read
 * TestUsers.I.CurrentUserAccount and let the text of the user-authentication file rewrite its
 * license fields before the effective license is computed. A token refresh normally returns a
 * fresh session, but if the invalidation file exists it puts "-" in one value and deletes the
 * file, so the effect lasts for one refresh.
 */
namespace JalleRio.Windows.FakeServices
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    using JalleRio.Windows.Common.Models;
    using JalleRio.Windows.Common.Services.Interfaces;
    using JalleRio.Windows.Common.Services.Models;
    using JalleRio.Windows.Common.Utils;

    /// <summary>
    /// The class keeps no instance state; everything it reads or changes lives on TestUsers.I or in
    /// the two files below, so separate instances behave the same.
    /// </summary>
    public class FakeUserService : IUserService
    {
        /// <summary>
        /// Only the existence of this file matters. RefreshAuthTokenAsync checks for it and deletes
        /// it, so it must be created again for each refresh that should get the altered session.
        /// </summary>
        public static readonly string SessionInvalidatePath = Path.Combine(Path.GetTempPath(), "invalid_session_bac82538-dcf0-4bda-a8b4-252e3fe7ec72");

        /// <summary>
        /// The whole text of this file selects a license scenario in
        /// SetAccountParametersBasedOnFile. Unlike the invalidation file it is never deleted here,
        /// so the scenario applies to every account lookup until the file is changed or removed.
        /// </summary>
        public static readonly string UserAuthenticationFilePath = Path.Combine(Path.GetTempPath(), "userauth_E51908A8-37E5-4D58-BB09-0BE7A185A5AF");

        /// <summary>
        /// Each call builds a new session. Both cookies expire one day after the current local time
        /// and are scoped to lorvino.example.
        /// </summary>
        public static SessionData GetValidSessionData()
        {
            return new SessionData(
                authSessionId: "\"<AUTH_SESSION_ID_PLACEHOLDER>\"",
                lorvinoAuth: "<LORVINO_AUTH_PLACEHOLDER>")
            {
                AuthSessionIdExpirationUtcDate = DateTime.Now.AddDays(1),
                AuthSessionIdDomain = "lorvino.example",
                AuthSessionIdHttpOnly = true,
                AuthSessionIdSecure = true,
                LorvinoAuthExpirationUtcDate = DateTime.Now.AddDays(1),
                LorvinoAuthDomain = "lorvino.example",
                LorvinoAuthHttpOnly = true,
                LorvinoAuthSecure = true,
            };
        }

        /// <summary>
        /// The session argument is not read; the account comes only from TestUsers.I and the
        /// override file.
        /// </summary>
        public Task<UserAccountWithJson> GetAccountForCurrentUserAsync(SessionData session, Func<UserAccount, LicenseInformation> effectiveLicenseInformationGetter)
        {
            // Overrides run first so that the license getter below works from the scenario chosen
            // by the file rather than from the stored account values.
            var user = SetAccountParametersBasedOnFile(TestUsers.I.CurrentUserAccount);
            if (user != null)
            {
                // The getter receives the object it is about to update, so it can read the
                // rewritten Pitch values of this account; it is skipped when no account is
                // returned.
                user.EffectiveLicenseInformation = effectiveLicenseInformationGetter(user);
            }
            return Task.FromResult(user);
        }

        public Task<SessionData> LoginWithUserNameAndPasswordAsync(string username, string password)
        {
            // Both checks must pass: the name must be in ValidUserNames and the password must
            // equal the one TestUsers.I.Password, which every valid user shares.
            if (TestUsers.I.ValidUserNames.Contains(username) && password == TestUsers.I.Password)
            {
                // Only a successful login changes CurrentUser; a rejected attempt leaves the
                // previously set user in place.
                TestUsers.I.CurrentUser = username;
                return Task.FromResult(GetValidSessionData());
            }

            // A rejected login is reported as a null session inside a completed task rather than
            // as an exception, so callers must check the result for null.
            return Task.FromResult<SessionData>(null);
        }

        public Task<LorvinoFacebookLoginResult> LoginWithFacebookAsync(string facebookAccessToken, string version)
        {
            return null;
        }

        public Task<SessionData> LoginWithTokenAsync(string token)
        {
            // Only the exact, case-sensitive string "validToken" is accepted; any other token,
            // including null, yields a null session.
            if (token == "validToken")
            {
                // A token login always makes "pitch-google" the current user, unlike the
                // name-and-password path, which uses the name it was given.
                TestUsers.I.CurrentUser = "pitch-google";
                return Task.FromResult(GetValidSessionData());
            }
            else
            {
                return Task.FromResult<SessionData>(null);
            }
        }

        /// <summary>
        /// The session argument is ignored; each call builds a new SessionData from fixed values.
        /// </summary>
        public Task<SessionData> RefreshAuthTokenAsync(SessionData session)
        {
            var lorvinoAuthToken = "\"<AUTH_SESSION_ID_PLACEHOLDER>\"";
            var authSessionId = "<LORVINO_AUTH_PLACEHOLDER>";

            try
            {
                // When the marker file exists, this one refresh passes "-" as the second
                // constructor argument instead of the usual value. Deleting the file right away
                // means the next refresh goes back to normal unless the file is created again.
                if (File.Exists(SessionInvalidatePath))
                {
                    authSessionId = "-";
                    File.Delete(SessionInvalidatePath);
                }
            }
            catch
            {
            }

            // The cookie flags and the one-day expiry are set the same way as in
            // GetValidSessionData.
            return Task.FromResult(
                new SessionData(
                    lorvinoAuthToken,
                    authSessionId)
                    {
                        AuthSessionIdExpirationUtcDate = DateTime.Now.AddDays(1),
                        AuthSessionIdDomain = "lorvino.example",
                        AuthSessionIdHttpOnly = true,
                        AuthSessionIdSecure = true,
                        LorvinoAuthExpirationUtcDate = DateTime.Now.AddDays(1),
                        LorvinoAuthDomain = "lorvino.example",
                        LorvinoAuthHttpOnly = true,
                        LorvinoAuthSecure = true,
                    });
        }

        /// <summary>
        /// The session is ignored, so the result depends only on TestUsers.I and not on which
        /// session the caller holds.
        /// </summary>
        public Task<string> RefreshUserNameAsync(SessionData session)
        {
            return Task.FromResult(TestUsers.I.CurrentUserAccount.UserName);
        }

        /// <summary>
        /// Edits the account passed in and returns that same object. Without the override file, the
        /// account is returned untouched.
        /// </summary>
        private UserAccountWithJson SetAccountParametersBasedOnFile(UserAccountWithJson userAccount)
        {
            if (!File.Exists(UserAuthenticationFilePath))
            {
                return userAccount;
            }

            // ReadAllText returns the whole file, so the text must match a case label exactly; a
            // trailing newline, different casing or an unknown word matches nothing and leaves the
            // account as it was.
            var authenticationOverride = File.ReadAllText(UserAuthenticationFilePath);

            // The cases fall into families. Pro cases mark a single user; Team cases set
            // organization id 1 and clear IsSingleUser; Admin cases also list the account itself
            // as admin; Trial cases set IsInTrial and leave LicenseName alone. The suffix picks
            // the offset given to GetBudapestDate: ExpireSoon uses 10 days, ExpireOneDay uses 2,
            // ExpireInADay uses 1.
            switch (authenticationOverride)
            {
                case "ProExpireSoon":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(10);
                    userAccount.Pitch.LicenseName = "Plus";
                    userAccount.Pitch.IsSingleUser = true;
                    break;
                case "ProExpireOneDay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(2);
                    userAccount.Pitch.LicenseName = "Plus";
                    userAccount.Pitch.IsSingleUser = true;
                    break;
                case "ProExpireInADay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(1);
                    userAccount.Pitch.LicenseName = "Plus";
                    userAccount.Pitch.IsSingleUser = true;
                    break;
                case "TeamExpireSoon":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsSingleUser = false;
                    // Only the Id is set, so the other Organization members keep whatever defaults
                    // the type gives them; the Admin cases set IsAdmin explicitly instead.
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(10);
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                case "TeamExpireOneDay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(2);
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                case "TeamExpireInADay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(1);
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                case "TeamAdminExpireSoon":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(10);
                    userAccount.Pitch.IsSingleUser = false;
                    // Admins holds one entry built from this account's own UserId and Email, so
                    // the signed-in user is the organization's only listed admin.
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                case "TeamAdminExpireOneDay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(2);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                case "TeamAdminExpireInADay":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(1);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    userAccount.Pitch.LicenseName = "Plus";
                    break;
                // Trial cases set no LicenseName, so the name already on the account is kept.
                case "TeamTrialExpireSoon":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(10);
                    break;
                case "TeamTrialExpireOneDay":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(2);
                    break;
                case "TeamTrialExpireInADay":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(1);
                    break;
                case "TeamTrialAdminExpireSoon":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(10);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    break;
                case "TeamTrialAdminExpireOneDay":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(2);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    break;
                case "TeamTrialAdminExpireInADay":
                    userAccount.Pitch.IsInTrial = true;
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(1);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    break;
                // The three Expired cases are the only ones that set IsExpired, with ValidUntil 10
                // days in the past and license names "Pro", "Team" and "Team Admin". Every other
                // case leaves IsExpired as the account already had it.
                case "ProExpired":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsExpired = true;
                    userAccount.Pitch.LicenseName = "Pro";
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(-10);
                    break;
                case "TeamExpired":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsExpired = true;
                    userAccount.Pitch.LicenseName = "Team";
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization() { Id = OrganizationId.Create(1) };
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(-10);
                    break;
                case "TeamAdminExpired":
                    userAccount.Pitch.IsInTrial = false;
                    userAccount.Pitch.IsExpired = true;
                    userAccount.Pitch.LicenseName = "Team Admin";
                    userAccount.Pitch.ValidUntil = this.GetBudapestDate(-10);
                    userAccount.Pitch.IsSingleUser = false;
                    userAccount.Pitch.Organization = new Organization() { Id = OrganizationId.Create(1), IsAdmin = true, Admins = new[] { new AdminData { UserId = userAccount.UserId, EmailAddress = userAccount.Email } } };
                    break;
            }

            // Also reached when the text matched no case, giving back the account unchanged.
            return userAccount;
        }

        /// <summary>
        /// Adds the days to the current UTC time first and converts to the Budapest zone
        /// afterwards, so the result is the calendar day in that zone, which near midnight can
        /// differ from the UTC calendar day. For example, 10 gives the zone's date ten days ahead,
        /// and -10 gives a date ten days back, which is how the Expired cases get a past
        /// ValidUntil.
        /// </summary>
        private string GetBudapestDate(int daysFromNow)
        {
            var date = DateTime.UtcNow;
            var budapestDate = date.AddDays(daysFromNow).ToBudapestTimeZoneFromUtc();
            // ValidUntil receives this text form, a four-digit year, two-digit month and two-digit
            // day joined by hyphens, with no time part.
            return budapestDate.ToString("yyyy-MM-dd");
        }
    }
}
