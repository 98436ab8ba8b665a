/*
 * Answers every share call at once with fixed results and keeps no state, so changes such as
 * setting privacy or removing a collaborator are reported as successful but never show up in later
 * reads.
 */
using System.Threading.Tasks;

using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using System.Net.Http;
using System.Collections.Generic;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services;

namespace JalleRio.Windows.FakeServices
{
    public class FakeShareService : IShareService
    {
        /// <summary>
        /// Always reports success; no input is checked.
        /// </summary>
        public Task<bool> SetPrivacyAsync(Oid oid, OnlinePrivacyLevels privacyLevel, bool copyright)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns empty viewer and editor lists, all invite and remove permissions granted and
        /// privacy private, for any Oid and regardless of earlier SetPrivacyAsync calls.
        /// </summary>
        public Task<SharingInformation> GetSharingInformationAsync(Oid oid)
        {
            return Task.FromResult(new SharingInformation
            {
                Viewers = new System.Collections.Generic.List<SharingInformation.LorvinoCollaborator>(),
                Editors = new System.Collections.Generic.List<SharingInformation.LorvinoCollaborator>(),
                
                CanInviteForEdit = true,
                CanInviteForView = true,
                CanRemoveCollaborator = true,

                Privacy = "private"
            });
        }

        public Task<bool> RemoveCollaboratorAsync(Oid oid, UserId userId)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns a new SetSharePermissionResult with default property values, whatever email or
        /// permissions are passed.
        /// </summary>
        public Task<SetSharePermissionResult> SetCollaboratorPermissionsAsync(Oid oid, string collaboratorEmail, LorvinoSharePermissions permissions, bool sendInvitation)
        {
            return Task.FromResult(new SetSharePermissionResult());
        }

        public Task<LorvinoUserContactList> GetLorvinoUserContactListAsync()
        {
            return Task.FromResult(new LorvinoUserContactList()
            {
                Contacts = new System.Collections.Generic.List<LorvinoContact>()
            });
        }

        /// <summary>
        /// Builds a URL of fixed form that embeds the Oid as text; the key and the follow values
        /// are constants.
        /// </summary>
        public Task<string> GetFollowUrlAsync(Oid oid)
        {
            return Task.FromResult($"http://presentation.example/{oid}/present/?auth_key=00000000&follow=testtest");
        }

        /// <summary>
        /// Returns an empty list for any array of Oids.
        /// </summary>
        public Task<List<PresentationParticipantList>> GetParticipantsForPresentationsAsync(Oid[] oids)
        {
            return Task.FromResult(new List<PresentationParticipantList>());
        }

        /// <summary>
        /// Gives the same empty contact list as the parameterless overload; both flags are ignored.
        /// </summary>
        public Task<LorvinoUserContactList> GetLorvinoUserContactListAsync(bool isPitchOnly, bool isOrgMembers)
        {
            return Task.FromResult(new LorvinoUserContactList()
            {
                Contacts = new List<LorvinoContact>()
            });
        }
    }
}
