namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models;
    using Models.Share;

    [InheritedExport]
    public interface IShareService
    {
        Task<bool> SetPrivacyAsync(Common.Models.Oid oid, Common.Models.OnlinePrivacyLevels privacyLevel, bool copyright);

        Task<SharingInformation> GetSharingInformationAsync(Common.Models.Oid oid);

        Task<string> GetFollowUrlAsync(Common.Models.Oid oid);

        Task<bool> RemoveCollaboratorAsync(Common.Models.Oid oid, Common.Models.UserId userId);

        /// <summary>
        /// Collaborators are identified by email here but by UserId when removed.
        /// </summary>
        Task<SetSharePermissionResult> SetCollaboratorPermissionsAsync(Common.Models.Oid oid, string collaboratorEmail, LorvinoSharePermissions permissions, bool sendInvitation);

        Task<LorvinoUserContactList> GetLorvinoUserContactListAsync(bool isPitchOnly, bool isOrgMembers);

        /// <summary>
        /// Batched over an array of Oids and returns a List of participant lists.
        /// </summary>
        Task<List<PresentationParticipantList>> GetParticipantsForPresentationsAsync(Common.Models.Oid[] oids);
    }
}
