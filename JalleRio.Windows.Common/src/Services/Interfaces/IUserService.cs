/*
 * MEF contract for authentication. It logs in with a username and password, a token, or a Facebook
 * access token. It refreshes the auth token or user name from an existing SessionData, and loads
 * the account for the current session.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IUserService
    {
        /// <summary>
        /// The caller passes in the function that derives LicenseInformation from the UserAccount.
        /// </summary>
        Task<UserAccountWithJson> GetAccountForCurrentUserAsync(SessionData session, Func<UserAccount, LicenseInformation> effectiveLicenseInformationGetter);

        Task<SessionData> LoginWithUserNameAndPasswordAsync(string username, string password);

        Task<LorvinoFacebookLoginResult> LoginWithFacebookAsync(string facebookAccessToken, string version);

        Task<SessionData> LoginWithTokenAsync(string token);

        Task<SessionData> RefreshAuthTokenAsync(SessionData session);

        Task<string> RefreshUserNameAsync(SessionData session);
    }
}
