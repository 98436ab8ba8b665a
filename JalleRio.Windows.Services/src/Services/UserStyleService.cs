/*
 * Lists, creates and deletes user styles through token requests on an injected HTTP client, each
 * sent with the X-Lorvino header. Every reply passes through a validation converter before it is
 * returned. An invalid list reply becomes an empty list with status 200, so callers of the list
 * call get an object even on failure. Invalid create or delete replies become null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Common.Services.Models.UserStyles;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class UserStyleService : IUserStyleService
    {
        private readonly IHttpClient httpClient;

        public UserStyleService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// GetEmptyUserStylesList() runs as an argument before the request is sent, so an
        /// empty-list fallback is built on every call, even when it is not used.
        /// </summary>
        public async Task<UserStyleServiceResult> DownloadUserStylesListAsync()
        {
            return
                await
                    httpClient.SendTokenRequestAsync<UserStyleServiceResult>(new ListUserStylesTokenRequest())
                        .WithXLorvinoHeader()
                        .WithConverter(ValidateUserStyleServiceListResult)
                        .InCaseOfErrorReturn(GetEmptyUserStylesList());
        }

        /// <summary>
        /// The stylesData entries are sent as form fields; the method returns null if the reply
        /// fails validation or the request errors.
        /// </summary>
        public async Task<UserStyleServiceResult> CreateNewUserStyleAsync(IDictionary<string, string> stylesData)
        {
            return
                await
                    httpClient.SendTokenRequestAsync<UserStyleServiceResult>(new CreateUserStyleTokenRequest())
                        .WithFormData(stylesData)
                        .WithXLorvinoHeader()
                        .WithConverter(ValidateUserStyleServiceResult)
                        .InCaseOfErrorReturn(null);
        }

        public async Task<UserStyleServiceResult> DeleteUserStyleAsync(string styleId)
        {
            return
                await
                    httpClient.SendTokenRequestAsync<UserStyleServiceResult>(new DeleteUserStyleTokenRequest(styleId))
                        .WithXLorvinoHeader()
                        .WithConverter(ValidateUserStyleServiceResult)
                        .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// Used for the list call, where an invalid reply is replaced with an empty list rather
        /// than null.
        /// </summary>
        public UserStyleServiceResult ValidateUserStyleServiceListResult(UserStyleServiceResult styleServiceResult)
        {
            if (!styleServiceResult.IsValidResult())
            {
                return GetEmptyUserStylesList();
            }

            return styleServiceResult;
        }

        /// <summary>
        /// Used for create and delete, where an invalid reply maps to null, the same value as the
        /// request-error fallback.
        /// </summary>
        public UserStyleServiceResult ValidateUserStyleServiceResult(UserStyleServiceResult styleServiceResult)
        {
            if (!styleServiceResult.IsValidResult())
            {
                return null;
            }

            return styleServiceResult;
        }

        /// <summary>
        /// A new instance is built on each call, so a caller that changes the returned UserThemes
        /// list does not affect later results.
        /// </summary>
        private UserStyleServiceResult GetEmptyUserStylesList()
        {
            return new UserStyleServiceResult
            {
                StatusCode = 200,
                NotFound = false,
                UserThemes = new List<UserTheme>()
            };
        }
    }
}
