/*
 * Wraps an HTTP API for shareable links tied to an Oid, handling listing, creating, updating and
 * revoking them, with the listed links held in a per-Oid cache. GetLinksAsync fetches the list and
 * drops revoked entries. The two cache methods both call GetLinksAsync and use the key from
 * GetApiCallCacheKey. Create, revoke and update each call RevalidateApiCache on success, so the
 * cached list follows their changes.
 */
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Services.Services.Pitch
{
    public class PitchLinkService : IPitchLinkService
    {
        private readonly IHttpClient httpClient;
        private readonly IApiCallCache<RevocableLinkInfo[]> apiCallCache;

        public PitchLinkService(IHttpClient httpClient,
            IApiCallCache<RevocableLinkInfo[]> apiCallCache)
        {
            this.httpClient = httpClient;
            this.apiCallCache = apiCallCache;
        }

        /// <summary>
        /// Re-runs GetLinksAsync and stores the result under this Oid's key, so later cached reads
        /// reflect the latest server state.
        /// </summary>
        public async Task RevalidateApiCache(Oid oid)
        {
            await apiCallCache.UpdateCache(GetApiCallCacheKey(oid), () => GetLinksAsync(oid));
        }

        /// <summary>
        /// Uses the same key and fetch delegate as RevalidateApiCache, so both read and write one
        /// cache entry per Oid.
        /// </summary>
        public async Task<LiveOrCached<RevocableLinkInfo[]>> GetLinksLiveOrCachedAsync(Oid oid)
        {
            return await apiCallCache.FetchOrGetCached(GetApiCallCacheKey(oid), () => GetLinksAsync(oid));
        }

        /// <summary>
        /// Overridable, and the cache methods call it, so an override also changes what gets
        /// cached; revoked links are filtered out before the result is returned.
        /// </summary>
        public virtual async Task<RevocableLinkInfo[]> GetLinksAsync(Oid oid)
        {
            return await httpClient.GetAsync<RevocableLinkInfo[]>("https://lorvino.com/api/v1/prezilink/")
                .WithQuery("lorvino_oid", oid.Value)
                .WithReferer("https://lorvino.com")
                .WithConverter(GetNotRevokedLinks);

        }

        /// <summary>
        /// Yields the new link's id through GetLinkId, or null when the request fails.
        /// </summary>
        public async Task<string> CreateLinkAsync(Oid oid, string name, bool visibleOnAnalytics, bool viewerIdentificationRequired)
        {
            return await httpClient.PostAsync<RevocableLinkInfo>("https://lorvino.com/api/v1/prezilink/")
                .WithJsonContent("lorvino_oid", oid.Value)
                .WithJsonContent("visible_on_analytics", visibleOnAnalytics)
                .WithJsonContent("name", name)
                .WithJsonContent("viewer_identification", viewerIdentificationRequired)
                .WithReferer("https://lorvino.com")
                .WithSuccessHandling(_ => RevalidateApiCache(oid))
                .WithConverter(GetLinkId)
                .InCaseOfErrorReturn(null);
        }

        public string GetLinkId(RevocableLinkInfo linkInfo)
        {
            return linkInfo.LinkId;
        }

        /// <summary>
        /// Keeps only entries whose Revoked flag is false; an empty input yields an empty array.
        /// </summary>
        public RevocableLinkInfo[] GetNotRevokedLinks(RevocableLinkInfo[] links)
        {
            return links.Where(x => !x.Revoked).ToArray();
        }

        public async Task<bool> RevokeLinkAsync(string linkId, bool disableAnalytics, Oid oid)
        {
            // The linkId fills the {0} slot of the path; visible_on_analytics is sent as false
            // only when disableAnalytics is true.
            return await httpClient.PutAsync("https://lorvino.com/api/v1/prezilink/{0}/", linkId)
                .WithJsonContent("revoked", true)
                .WithConditionalJsonContent(disableAnalytics, "visible_on_analytics", false)
                .WithReferer("https://lorvino.com")
                .WithSuccessHandling(_ => RevalidateApiCache(oid))
                .InCaseOfErrorReturn(false);
        }

        public async Task<bool> UpdateLinkAsync(string linkId, string name, bool visibleOnAnalytics, bool viewerIdentificationRequired, Oid oid)
        {
            // Sends all three fields on every call and yields false when the request fails.
            return await httpClient.PutAsync("https://lorvino.com/api/v1/prezilink/{0}/", linkId)
                .WithJsonContent("name", name)
                .WithJsonContent("visible_on_analytics", visibleOnAnalytics)
                .WithJsonContent("viewer_identification", viewerIdentificationRequired)
                .WithReferer("https://lorvino.com")
                .WithSuccessHandling(_ => RevalidateApiCache(oid))
                .InCaseOfErrorReturn(false);
        }

        /// <summary>
        /// Overriding this moves both cache reads and refreshes to the new key together.
        /// </summary>
        public virtual string GetApiCallCacheKey(Oid oid)
        {
            return $"ShareLink_{oid}";
        }
    }
}
