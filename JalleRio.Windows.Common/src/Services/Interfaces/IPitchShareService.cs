/*
 * MEF contract for sharing an item with people by email. It reads the collaborators, adds someone
 * as collaborator, commenter or viewer, removes a person, and sets or deletes an organization-wide
 * ContributionType.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;
    using Models.Share;

    [InheritedExport]
    public interface IPitchShareService
    {
        Task<PitchLorvinoCollaboratorInformation> GetCollaboratorsAsync(Common.Models.Oid oid);

        /// <summary>
        /// The three add calls share one signature and result type and differ only in the role they
        /// grant.
        /// </summary>
        Task<AddPitchLorvinoCollaboratorResult> AddCollaboratorAsync(Common.Models.Oid oid, string email, CancellationToken cancellationToken);

        Task<AddPitchLorvinoCollaboratorResult> AddCommenterAsync(Common.Models.Oid oid, string email, CancellationToken cancellationToken);

        Task<AddPitchLorvinoCollaboratorResult> AddViewerAsync(Common.Models.Oid oid, string email, CancellationToken cancellationToken);

        Task<bool> RemoveCollaboratorAsync(Common.Models.Oid oid, string email, CancellationToken cancellationToken);

        /// <summary>
        /// Updating returns the resulting organization information, while deleting reports only a
        /// bool.
        /// </summary>
        Task<PitchOrganizationInformation> UpdateOrganizationPermissionsAsync(Common.Models.Oid oid, ContributionType permission, CancellationToken cancellationToken);

        Task<bool> DeleteOrganizationPermissionsAsync(Common.Models.Oid oid, CancellationToken cancellationToken);
    }
}
