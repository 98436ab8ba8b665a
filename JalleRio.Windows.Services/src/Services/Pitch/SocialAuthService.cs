/*
 * Fetches the desktop Google client id and exchanges a Google access token for a login result,
 * both over HTTP through the injected client. The token exchange sends the token as JSON without
 * session data cookies. It hands the raw response to ValidateLoginResultAndGetSessionDataAsync,
 * which attaches session data from the response on success or turns the numeric error code into a
 * reason on failure. Client id replies are reduced to a string by ConvertClientIdResponse.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services.Pitch
{
    public class SocialAuthService : ISocialAuthService
    {
        /// <summary>
        /// JSON field name under which the access token is posted.
        /// </summary>
        public const string AccessTokenFieldName = "access_token";
        /// <summary>
        /// Error code that TranslateErrorReason maps to AssociationInitiated.
        /// </summary>
        public const int AssociationInitializedErrorCode = 3001;
        /// <summary>
        /// Error code that TranslateErrorReason maps to UserDoesNotExist.
        /// </summary>
        public const int UserDoesNotExistErrorCode = 1003;
        
        private readonly IHttpClient httpClient;

        public SocialAuthService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Returns null on a request error, or when the reply is not marked successful.
        /// </summary>
        public async Task<string> GetGoogleClientIdAsync(CancellationToken cancellationToken)
        {
            var clientId = await httpClient.GetAsync<ClientIdResponse>("https://service.example/api/v1/socialauth/desktop/client-id/google/")
                .WithReferer("https://service.example")
                .WithCancellationToken(cancellationToken)
                .WithConverter(ConvertClientIdResponse)
                .InCaseOfErrorReturn(null);
            
            return clientId;
        }

        public async Task<GoogleAuthResponse> AuthorizeWithGoogleAccessTokenAsync(string accessToken, CancellationToken cancellationToken)
        {
            // Forbidden is listed as an accepted status, so a 403 reply is passed to the converter
            // along with normal successes and its body is still read.
            var response =  await httpClient.PostAsync<HttpResponseMessage>("https://service.example/api/v1/socialauth/desktop/complete/google/")
                .AcceptStatusCodeAsSuccess(HttpStatusCode.Forbidden)
                .WithCancellationToken(cancellationToken)
                .WithJsonContent(AccessTokenFieldName, accessToken)
                .WithoutSessionDataCookies()
                .AcceptMimeType("application/json")
                .WithConverterTask(ValidateLoginResultAndGetSessionDataAsync);

            return response;
        }
        
        /// <summary>
        /// Public because it is passed as the converter task; it reads the whole body as a string
        /// before deserialising it.
        /// </summary>
        public async Task<GoogleAuthResponse> ValidateLoginResultAndGetSessionDataAsync(HttpResponseMessage httpResponseMessage)
        { 
            var json = await httpResponseMessage.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<GoogleAuthResponse>(json);
            
            // A body that deserialises to null carries no code to translate, so the shared
            // UnknownError value is returned instead.
            if(result == null)
            {
                return GoogleAuthResponse.UnknownError;
            }
            
            // Session data is set only on success, and ErrorReason only on failure; each result
            // carries one or the other.
            if (result.IsSucceeded)
            {
                result.SessionData = httpResponseMessage.GetSessionData();
            }
            else
            {
                // Reasons are derived from the code here rather than read from the body, so any
                // unlisted code maps to Other.
                result.ErrorReason = TranslateErrorReason(result.ErrorCode);
            }
            
            return result;
        }
        
        /// <summary>
        /// Maps a null or unrecognised code to Other, 1003 to UserDoesNotExist and 3001 to
        /// AssociationInitiated.
        /// </summary>
        private GoogleAuthErrorReasons TranslateErrorReason(int? errorCode)
        {
            // A failure body without a code still gets a reason rather than throwing on Value.
            if(errorCode == null)
            {
                return GoogleAuthErrorReasons.Other;
            }
            
            switch (errorCode.Value)
            {
                case UserDoesNotExistErrorCode:
                    return GoogleAuthErrorReasons.UserDoesNotExist;
                    
                case AssociationInitializedErrorCode:
                    return GoogleAuthErrorReasons.AssociationInitiated;
                    
                default:
                    return GoogleAuthErrorReasons.Other;
            }
        }

        public string ConvertClientIdResponse(ClientIdResponse response)
        {
            // A null response, or an IsSuccessful of false or null, yields null; only a reply with
            // IsSuccessful true yields ClientId, for example "abc" when IsSuccessful is true.
            return response?.IsSuccessful == true ? response.ClientId : null;
        }
    }
}
