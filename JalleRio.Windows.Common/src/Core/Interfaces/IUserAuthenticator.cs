/*
 * Contract for signing a user in, checking stored credentials and signing out. Callers subscribe
 * through IObservable to get an AuthenticationResult for each outcome, and dispose the
 * authenticator when done. The two boolean properties report what the signed-in user may do.
 */
using JalleRio.Windows.Common.Core.Models;
using System;
using System.Threading.Tasks;

namespace JalleRio.Windows.Common.Core.Interfaces
{
	public interface IUserAuthenticator : IObservable<AuthenticationResult>, IDisposable
	{
		bool IsUserAllowedToRunDesktop { get; }
		bool IsProUser { get; }

		void Initialize();
		Task LoginWithLorvinoCredentialsAsync(string username, string password);
		Task LoginWithFacebookAccessTokenAsync(string facebookAccessToken, string version);
		/// <summary>
		/// The returned flag reports whether stored details were found and used; the contract does
		/// not say which.
		/// </summary>
		Task<bool> CheckStoredAuthenticationDetails();
		Task<bool> RefreshUserNameAsync();
		Task Logout();
	}
}
