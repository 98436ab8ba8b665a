/*
 * Stands in for the social sign-in service with canned Google results and no network call. Each
 * returned task is already completed, and the cancellation token is never read. Successful
 * sign-ins change TestUsers.I.CurrentUser, the shared setting that other fakes such as the pitch
 * link service read to choose their seeded data, so later calls depend on which token was used.
 */
using System.Threading.Tasks;
using System.Net.Http;
using JalleRio.Windows.Common.Models;
using System.Threading;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using Newtonsoft.Json;

namespace JalleRio.Windows.FakeServices
{
    public class FakeSocialAuthService : ISocialAuthService
    {
        /// <summary>
        /// Outcome is picked by fixed access-token strings; the two successful tokens also switch
        /// the current test user.
        /// </summary>
        public Task<GoogleAuthResponse> AuthorizeWithGoogleAccessTokenAsync(
            string accessToken,
            CancellationToken cancellationToken)
        {
            if (accessToken == "valid_associated")
            {
                TestUsers.I.CurrentUser = "pitch-google";
                return Task.FromResult(new GoogleAuthResponse
                {
                    SessionData = FakeUserService.GetValidSessionData(),
                    IsSucceeded = true
                });
            }

            // Returns the same session data as the token above; only the test user it selects
            // differs.
            if (accessToken == "valid_associated_no_desktop")
            {
                TestUsers.I.CurrentUser = "pitch-google-minus";
                return Task.FromResult(new GoogleAuthResponse
                {
                    SessionData = FakeUserService.GetValidSessionData(),
                    IsSucceeded = true
                });
            }

            // Token matching is exact and case-sensitive, and this and the later failure cases
            // leave the current test user unchanged.
            if (accessToken == "valid_not_associated")
            {
                return Task.FromResult(new GoogleAuthResponse
                {
                    IsSucceeded = false,
                    ErrorReason = GoogleAuthErrorReasons.AssociationInitiated
                });
            }

            // Fails with UserDoesNotExist rather than starting an association.
            if (accessToken == "valid_not_lorvino_user")
            {
                return Task.FromResult(new GoogleAuthResponse
                {
                    IsSucceeded = false,
                    ErrorReason = GoogleAuthErrorReasons.UserDoesNotExist
                });
            }

            // Any other token, including null, fails with the Other reason.
            return Task.FromResult(new GoogleAuthResponse
            {
                IsSucceeded = false,
                ErrorReason = GoogleAuthErrorReasons.Other
            });
        }

        public Task<string> GetGoogleClientIdAsync(
            CancellationToken cancellationToken)
        {
            // Returns a fixed client id on every call; the cancellation token has no effect.
            return Task.FromResult("google_clientid");
        }
    }
}
