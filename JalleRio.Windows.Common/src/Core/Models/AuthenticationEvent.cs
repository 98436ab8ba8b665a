/*
 * Outcomes reported through AuthenticationResult to subscribers of the authenticator.
 */
namespace JalleRio.Windows.Common.Core.Models
{
	public enum AuthenticationEvent
	{
		UserLoggedIn = 0,
		UserLoggedInWithInvalidLicense = 1,
		AuthenticationFailed = 2,
		UserAccountRefreshFailed = 3,
		UserLoggedOut = 4
	}
}
