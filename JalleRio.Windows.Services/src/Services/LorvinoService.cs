/*
 * Wraps calls to a remote presentation API so callers can create, fetch, rename, change the
 * privacy of and delete presentations. Every method builds its request through the injected
 * IHttpClient's fluent chain, passing a fallback value to InCaseOfErrorReturn. Except for create,
 * the methods take an Oid and check it first, returning null or false without sending a request
 * when it is invalid. Create fills in a default title when none is given and reads the owner id
 * from stored preferences.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Services
{
    public class LorvinoService : ILorvinoService
    {
        private readonly IHttpClient httpClient;
        private readonly IDefaultLorvinoTitleProvider defaultLorvinoTitleProvider;
        private readonly IPreferencesDataStorage preferencesDataStorage;

        public LorvinoService(
            IHttpClient httpClient, 
            IDefaultLorvinoTitleProvider defaultLorvinoTitleProvider, 
            IPreferencesDataStorage preferencesDataStorage)
        {
            this.httpClient = httpClient;
            this.defaultLorvinoTitleProvider = defaultLorvinoTitleProvider;
            this.preferencesDataStorage = preferencesDataStorage;
        }

        public async Task<RemoteLorvinoV4> CreateRemoteLorvinoAsync(
            string schemaVersion,
            DesktopPrivacyLevel privacyLevel,
            CancellationToken cancellationToken,
            string title = null)
        {
            // A null or empty title is replaced by the provider's title, but a whitespace-only
            // title is sent unchanged.
            if (string.IsNullOrEmpty(title)) {
                title = this.defaultLorvinoTitleProvider.Title;
            }

            // owner_id is read from the stored user account on every call, so that account must be
            // present in preferences before this method runs.
            var postData = new Dictionary<string, object> {
                { "title", title },
                { "owner_id", this.preferencesDataStorage.UserAccount.UserId.IntegerValue },
                { "schema_version", schemaVersion },
                { "privacy", privacyLevel.ToPezPrivacyLevelString() }
            };

            return await this.httpClient
                .PostAsync<RemoteLorvinoV4>("https://api.presentations.example/api/v4/presentation/create/")
                .WithJsonContent(postData)
                .WithCancellationToken(cancellationToken)
                .InCaseOfErrorReturn(null);
        }

        public async Task<RemoteLorvino> GetRemoteLorvinoAsync(Oid oid)
        {
            // An invalid oid returns null here, the same value passed to InCaseOfErrorReturn, so
            // callers get null in both cases.
            if (!oid.IsValid()) {
                return null;
            }

            // The {0} placeholder in the URL takes the oid argument.
            return await this.httpClient
                .GetAsync<RemoteLorvino>(
                    "https://api.presentations.example/api/v4/presentation/{0}/", 
                    oid)
                .InCaseOfErrorReturn(null);
        }

        public async Task<bool> SetPrivacyAsync(Oid oid, bool isPublic)
        {
            if (!oid.IsValid()) {
                return false;
            }

            // The boolean is turned into the strings "public" or "private", which differ from the
            // values ToPezPrivacyLevelString produces for create.
            var postData = new Dictionary<string, object> {
                { "oid", oid },
                { "privacy", isPublic ? "public" : "private" }
            };

            // Sends a one-element array of changes to the shared presentation endpoint;
            // RenameRemoteLorvinoAsync uses the same endpoint and shape, differing only in the
            // field changed.
            return await this.httpClient
                .PostAsync("https://api.presentations.example/api/v4/presentation/")
                .WithJsonContent(new[] { postData })
                .InCaseOfErrorReturn(false);
        }

        public async Task<bool> DeleteRemoteLorvinoAsync(Oid oid)
        {
            if (!oid.IsValid()) {
                return false;
            }

            // A NotFound response is passed to AcceptStatusCodeAsSuccess, so deleting a
            // presentation that is already gone can still return true.
            return await this.httpClient
                .DeleteAsync(
                    "https://api.presentations.example/api/v4/presentation/{0}/", 
                    oid)
                .AcceptStatusCodeAsSuccess(System.Net.HttpStatusCode.NotFound)
                .InCaseOfErrorReturn(false);
        }

        public async Task<bool> RenameRemoteLorvinoAsync(Oid oid, string newTitle) {

            if ( !oid.IsValid() ) {
                return false;
            }

            // newTitle is sent as given, without the default-title substitution that create
            // applies.
            var postData = new Dictionary<string, object> {
                { "oid", oid },
                { "title", newTitle }
            };

            return await this.httpClient
                .PostAsync("https://api.presentations.example/api/v4/presentation/")
                .WithJsonContent(new[] { postData })
                .InCaseOfErrorReturn(false);
        }
    }
}
