/*
 * Wraps the presentation-sharing HTTP endpoints for privacy, sharing info, follow links,
 * collaborators, contacts and participants. Each method checks its inputs first and returns false
 * or null without sending a request when they are invalid. It then builds a request through the
 * fluent httpClient chain, which ends with InCaseOfErrorReturn given the same fallback value the
 * guard uses. GetParticipantsForPresentationsAsync is the only method that uses
 * serviceRequestUtility, to split its ids into batches that it requests one after another.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Services.Services
{
    public class ShareService : IShareService
    {
        private readonly IHttpClient httpClient;
        private readonly IServiceRequestUtility serviceRequestUtility;

        public ShareService(IHttpClient httpClient, IServiceRequestUtility serviceRequestUtility)
        {
            this.httpClient = httpClient;
            this.serviceRequestUtility = serviceRequestUtility;
        }

        public async Task<bool> SetPrivacyAsync(Oid oid, OnlinePrivacyLevels privacyLevel, bool copyright)
        {
            // An invalid oid short-circuits to false before any request is built.
            if (!oid.IsValid())
            {
                return false;
            }

            return await httpClient.PostAsync("https://www.slides.example/api/presentations/privacy/")
                .WithFormData("id", oid.Value)
                .WithFormData("privacy", privacyLevel.ToPrivacyLevelString())
                .WithFormData("copyright", copyright.ToUintString())
                .InCaseOfErrorReturn(false);
        }

        public async Task<SharingInformation> GetSharingInformationAsync(Oid oid)
        {
            if (!oid.IsValid())
            {
                return null;
            }

            // The oid fills the {0} placeholder in the path instead of being sent as a query or
            // form field.
            return await httpClient
                .GetAsync<SharingInformation>("https://www.slides.example/api/presentations/{0}/sharing_info/", oid)
                .InCaseOfErrorReturn(null);
        }

        public async Task<string> GetFollowUrlAsync(Oid oid)
        {
            if (!oid.IsValid())
            {
                return null;
            }

            // Only lorvino_id varies between calls; perm, follow (sent with an empty value) and
            // verb are constant.
            return await httpClient.GetAsync<string>("https://www.slides.example/lorvino/backend/action/collab/")
                .WithQuery("lorvino_id", oid.Value)
                .WithQuery("perm", "0")
                .WithQuery("follow", "")
                .WithQuery("verb", "collab")
                .InCaseOfErrorReturn(null);
        }

        public async Task<bool> RemoveCollaboratorAsync(Oid oid, UserId userId)
        {
            if (!oid.IsValid() || !userId.IsValid())
            {
                return false;
            }

            // The body is read as a string and turned into a bool by CheckResponseStringIsOk, so
            // any body other than OK gives false.
            return await httpClient.PostAsync<string>("https://www.slides.example/api/presentations/share/unsubscribe/")
                .WithFormData("id", oid.Value)
                .WithFormData("user", userId.Value)
                .WithConverter(CheckResponseStringIsOk)
                .InCaseOfErrorReturn(false);
        }

        /// <summary>
        /// An ordinal, case-insensitive match, so "ok" and "Ok" pass while null, "" or "OK " with a
        /// trailing space give false.
        /// </summary>
        public bool CheckResponseStringIsOk(string responseString)
        {
            return string.Equals(responseString, "OK", StringComparison.OrdinalIgnoreCase);
        }

        public async Task<SetSharePermissionResult> SetCollaboratorPermissionsAsync(Oid oid, string collaboratorEmail, LorvinoSharePermissions permissions, bool sendInvitation)
        {
            if (!oid.IsValid() || string.IsNullOrEmpty(collaboratorEmail))
            {
                return null;
            }

            // send_invitation is added only when sendInvitation is true, with the value "true"
            // from the lowercased Boolean.ToString; when it is false the field is left out rather
            // than sent as false.
            return await 
                httpClient
                    .PostAsync<SetSharePermissionResult>("https://www.slides.example/api/presentations/setpermission/")
                    .WithFormData("id", oid.Value)
                    .WithFormData("list", permissions.ToPostData())
                    .WithFormData("target_user_email", collaboratorEmail)
                    .WithConditionalFormData(sendInvitation, "send_invitation", true.ToString().ToLower())
                    .InCaseOfErrorReturn(null);
        }

        public async Task<LorvinoUserContactList> GetLorvinoUserContactListAsync(bool isPitchOnly, bool isOrgMembers)
        {
            // There is no input guard here; each flag adds its query parameter with the value "1"
            // only when set.
            return await httpClient.GetAsync<LorvinoUserContactList>("https://contacts.slides.example/contacts/")
                .WithQuery("format", "json")
                .WithConditionalQuery(isPitchOnly, "pitchonly", "1")
                .WithConditionalQuery(isOrgMembers, "orgmembers", "1")
                .InCaseOfErrorReturn(null);
        }

        public async Task<List<PresentationParticipantList>> GetParticipantsForPresentationsAsync(Oid[] oids)
        {
            var result = new List<PresentationParticipantList>();
            // The ids in each batch are joined with ";", so a batch of three oids a, b and c is
            // sent as "a;b;c".
            foreach (var batch in serviceRequestUtility.GetSafeQueryBatches(oids, ";"))
            {
                var next = await httpClient
                    .GetAsync<PresentationParticipantList[]>("https://follow.slides.example/api/v1/follow/participants")
                    .WithQuery("oids", string.Join(";", batch.Select(x => x.Value)))
                    .InCaseOfErrorReturn(null);

                // A failed batch gives null and is skipped, so the list can hold results for only
                // some batches but is never null.
                if (next != null)
                {
                    result.AddRange(next);
                }
            }

            return result;
        }
    }
}
