/*
 * Outcome of one authentication attempt: the event and auth type are fixed at construction, while
 * the error message, session flags and exception are set afterwards.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Common.Models
{
    public class AuthenticationResult
    {
        public AuthenticationResult(AuthenticationEvent authenticationEvent, AuthTypeLogFieldValues authType)
        {
            AuthType = authType;
            AuthenticationEvent = authenticationEvent;
        }

        public AuthTypeLogFieldValues AuthType { get; }

        public AuthenticationEvent AuthenticationEvent { get; }

        public I18nString UserFriendlyErrorMessage { get; set; }

        public bool IsSessionExpired { get; set; }

        public bool IsLoggedInUsingStoredSessionData { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// Only the event, the session-expiry flag and reference identity of the error message
        /// count; AuthType, IsLoggedInUsingStoredSessionData and Exception are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AuthenticationResult;
            if (other == null)
            {
                return false;
            }
            return AuthenticationEvent == other.AuthenticationEvent
                   && ReferenceEquals(UserFriendlyErrorMessage, other.UserFriendlyErrorMessage)
                   && IsSessionExpired == other.IsSessionExpired;
        }

        public override int GetHashCode()
        {
            // Hashes a concatenation of the same three members; a null message adds nothing to the
            // string.
            return (AuthenticationEvent.ToString() + UserFriendlyErrorMessage + IsSessionExpired).GetHashCode();
        }
    }
}
