/*
 * Wraps the remote sharing endpoints for a pitch identified by an Oid: reading its permissions,
 * adding or removing single collaborators, and setting or clearing the organization-wide
 * permission. Each method builds one request through the fluent IHttpClient chain, fills the
 * endpoint template's placeholder with the oid and sets a referer built from the same oid. The
 * three Add methods all go through AddUserToLorvinoAsync, whose response passes through
 * GetFirstAddedUser and whose errors pass through AddUserToLorvinoErrorHandler, so callers get a
 * result type instead of an exception. The remaining methods turn errors into null or false.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Windows.Services.Services
{
    public class PitchShareService : IPitchShareService
    {
        /// <summary>
        /// Every request in this class is issued through this client.
        /// </summary>
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;

        public PitchShareService(IHttpClient httpClient, ISerializationHelper serializationHelper)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
        }

        /// <summary>
        /// Adds include_organization_permission=true to the GET so the server is asked to report
        /// the organization permission as well; any error yields null rather than an exception.
        /// Unlike the other calls, this one takes no cancellation token.
        /// </summary>
        public async Task<PitchLorvinoCollaboratorInformation> GetCollaboratorsAsync(Oid oid)
        {
            return
                await
                    this.httpClient.GetAsync<PitchLorvinoCollaboratorInformation>("https://share.example/api/v1/share/{0}/permissions/", oid)
                        .WithQuery("include_organization_permission", "true")
                        .WithReferer(string.Format("https://share.example/p/{0}/", oid))
                        .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// PUTs the collaborator as JSON to the same permissions endpoint the GET reads. A
        /// successful response is read as an array of collaborators and converted by
        /// GetFirstAddedUser. An error is instead mapped by AddUserToLorvinoErrorHandler, so the
        /// task ends with a result value in both cases.
        /// </summary>
        public virtual async Task<AddPitchLorvinoCollaboratorResult> AddUserToLorvinoAsync(
            Oid oid,
            CollaboratorWithPermissions collaborator,
            CancellationToken cancellationToken)
        {
            return
                await
                    this.httpClient.PutAsync<SimplePitchLorvinoCollaborator[]>("https://share.example/api/v1/share/{0}/permissions/", oid)
                        .WithCancellationToken(cancellationToken)
                        .WithJsonContent(collaborator)
                        .WithReferer(string.Format("https://share.example/p/{0}/", oid))
                        .WithConverter(GetFirstAddedUser)
                        .WithErrorHandling(AddUserToLorvinoErrorHandler, true);
        }

        public AddPitchLorvinoCollaboratorResult GetFirstAddedUser(SimplePitchLorvinoCollaborator[] addedCollaborators)
        {
            // The PUT may return several collaborators, but only the first is kept. A null or
            // empty array gives Failed with a null AddedCollaborator.
            var addedCollaborator = addedCollaborators?.FirstOrDefault();
            return new AddPitchLorvinoCollaboratorResult
            {
                Result =
                    addedCollaborator == null
                        ? AddPitchLorvinoCollaboratorResultType.Failed
                        : AddPitchLorvinoCollaboratorResultType.Success,
                AddedCollaborator = addedCollaborator
            };
        }

        /// <summary>
        /// Turns a failed add into a result type. For example, a status exception with code 404
        /// gives NotLorvinoUser, whatever its error code. A 403 carrying the license error code
        /// gives RoleNotSupportedByLicense.
        /// </summary>
        public AddPitchLorvinoCollaboratorResult AddUserToLorvinoErrorHandler(Exception exception)
        {
            var lorvinoDownException = exception as EnsureSuccessStatusCodeException;
            if (lorvinoDownException != null)
            {
                if ((int)lorvinoDownException.StatusCode == 404)
                {
                    return new AddPitchLorvinoCollaboratorResult
                    {
                        Result = AddPitchLorvinoCollaboratorResultType.NotLorvinoUser
                    };
                }
                // Matched case-insensitively, so any casing the server sends for this code maps to
                // RoleNotSupportedByLicense. It is only checked when the status is not 404, because a
                // 404 returns NotLorvinoUser first.
                if (string.Equals(lorvinoDownException.LorvinoErrorCode, "REQUESTED_ROLE_NOT_SUPPORTED_BY_LICENSE", StringComparison.OrdinalIgnoreCase))
                {
                    return new AddPitchLorvinoCollaboratorResult
                    {
                        Result = AddPitchLorvinoCollaboratorResultType.RoleNotSupportedByLicense
                    };
                }
            }
            // Reached for any exception that is not EnsureSuccessStatusCodeException. It is also
            // reached for one whose status is not 404 and whose error code does not match, such as
            // a 500 with no error code.
            return new AddPitchLorvinoCollaboratorResult
            {
                Result = AddPitchLorvinoCollaboratorResultType.Failed
            };
        }

        /// <summary>
        /// This method and the two below differ only in the PermissionType they pair with the
        /// email: Editor here, Commenter and Viewer next. All three return whatever
        /// AddUserToLorvinoAsync produces.
        /// </summary>
        public async Task<AddPitchLorvinoCollaboratorResult> AddCollaboratorAsync(
            Oid oid,
            string email,
            CancellationToken cancellationToken)
        {
            return
                await
                    this.AddUserToLorvinoAsync(oid, new CollaboratorWithPermissions(email, PermissionType.Editor), cancellationToken);
        }

        public async Task<AddPitchLorvinoCollaboratorResult> AddCommenterAsync(Oid oid, string email, CancellationToken cancellationToken)
        {
            return
                await
                    this.AddUserToLorvinoAsync(oid, new CollaboratorWithPermissions(email, PermissionType.Commenter), cancellationToken);
        }

        public async Task<AddPitchLorvinoCollaboratorResult> AddViewerAsync(Oid oid, string email, CancellationToken cancellationToken)
        {
            return
                await
                    this.AddUserToLorvinoAsync(oid, new CollaboratorWithPermissions(email, PermissionType.Viewer), cancellationToken);
        }

        /// <summary>
        /// Uses DELETE on the same permissions endpoint as the add path, with a JSON body that
        /// carries only the email. Any error gives false.
        /// </summary>
        public async Task<bool> RemoveCollaboratorAsync(Oid oid, string email, CancellationToken cancellationToken)
        {
            return
                await
                    this.httpClient.DeleteAsync("https://share.example/api/v1/share/{0}/permissions/", oid)
                        .WithCancellationToken(cancellationToken)
                        .WithJsonContent(new Collaborator(email))
                        .WithReferer(string.Format("https://share.example/p/{0}/", oid))
                        .InCaseOfErrorReturn(false);
        }

        /// <summary>
        /// The ContributionType is converted by JsonValue before it is sent as the JSON body. The
        /// server's organization information comes back on success, and null comes back on any
        /// error.
        /// </summary>
        public async Task<PitchOrganizationInformation> UpdateOrganizationPermissionsAsync(Oid oid, ContributionType permission, CancellationToken cancellationToken)
        {
            return
                await
                    this.httpClient.PutAsync<PitchOrganizationInformation>("https://share.example/api/v1/share/{0}/organization-permission/", oid)
                        .WithJsonContent(permission.JsonValue())
                        .WithReferer(string.Format("https://share.example/p/{0}/", oid))
                        .WithCancellationToken(cancellationToken)
                        .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// Sends no body to the organization-permission endpoint and returns false on any error.
        /// </summary>
        public async Task<bool> DeleteOrganizationPermissionsAsync(Oid oid, CancellationToken cancellationToken)
        {
            return
                await
                    this.httpClient.DeleteAsync("https://share.example/api/v1/share/{0}/organization-permission/", oid)
                        .WithReferer(string.Format("https://share.example/p/{0}/", oid))
                        .WithCancellationToken(cancellationToken)
                        .InCaseOfErrorReturn(false);
        }
    }
}
