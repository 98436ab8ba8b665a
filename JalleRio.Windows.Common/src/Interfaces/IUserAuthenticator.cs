/*
 * MEF-exported, disposable contract for the user's authentication lifecycle: initialization,
 * credential login, restoring stored details, refreshing the user name and logout. It also exposes
 * licence state and authentication results as observable streams and as current values. Initialize
 * is declared separately from the async operations.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Interfaces
{
    [InheritedExport]
    public interface IUserAuthenticator : IDisposable
    {
        bool IsUserAllowedToRunDesktop { get; }

        bool IsStartupAuthentication { get; }

        IObservable<UserAccount> LicenseStateUpdated { get; }

        void Initialize();

        Task LoginWithLorvinoCredentialsAsync(string username, string password);

        Task<bool> CheckStoredAuthenticationDetailsAndInitializeUserStores();

        Task<bool> RefreshUserNameAsync();

        /// <summary>
        /// isSessionExpired defaults to false, so a plain LogoutAsync() call is treated as an
        /// ordinary logout.
        /// </summary>
        Task LogoutAsync(bool isSessionExpired = false);

        LicenseDataDescriptor GetLicenseData(LicenseInformation licenseInfo);

        /// <summary>
        /// The stream and the CurrentAuthenticationStatus property below give the same kind of
        /// value: pushed over time, or read as a single snapshot.
        /// </summary>
        IObservable<AuthenticationResult> AuthenticationResultCachedStream { get; }

        AuthenticationResult CurrentAuthenticationStatus { get; }
    }
}
