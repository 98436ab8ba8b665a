/*
 * Carries one authentication outcome: the event, the login method, an optional error message and
 * the account.
 */
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Core.Models
{
	public class AuthenticationResult
	{
		public AuthenticationResult(AuthenticationEvent authenticationEvent, AuthTypeLogFiledValues authType)
		{
			AuthType = authType;
			AuthenticationEvent = authenticationEvent;
		}
		public AuthTypeLogFiledValues AuthType { get; }
		public AuthenticationEvent AuthenticationEvent { get; }
		public string UserFriendlyErrorMessage { get; set; }

		public UserAccount UserAccount { get; set; }

		/// <summary>
		/// Two results are equal when event, error message and account email match, with two null
		/// accounts counting as equal; AuthType is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as AuthenticationResult;

			return other != null && AuthenticationEvent == other.AuthenticationEvent &&
				   UserFriendlyErrorMessage == other.UserFriendlyErrorMessage &&
				   (UserAccount?.Email) == (other.UserAccount?.Email);
		}

		/// <summary>
		/// Combines only fields that Equals compares, so equal results share a hash; a null message
		/// adds nothing, giving "UserLoggedIn" for that event.
		/// </summary>
		public override int GetHashCode()
		{
			return (AuthenticationEvent.ToString() + UserFriendlyErrorMessage).GetHashCode();
		}
	}
}
