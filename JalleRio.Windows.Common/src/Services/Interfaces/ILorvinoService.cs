/*
 * MEF contract for managing a single remote item by Oid: fetch it, create it with a schema version
 * and privacy level, rename it, delete it, or set it public or private.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;
    using Models.ServiceRequestResults;

    [InheritedExport]
    public interface ILorvinoService
    {
        Task<bool> DeleteRemoteLorvinoAsync(Common.Models.Oid oid);

        Task<bool> RenameRemoteLorvinoAsync(Common.Models.Oid oid, string newTitle);

        /// <summary>
        /// title is optional and defaults to null. Creation returns RemoteLorvinoV4, while fetching
        /// returns RemoteLorvino.
        /// </summary>
        Task<RemoteLorvinoV4> CreateRemoteLorvinoAsync(string schemaVersion, Common.Models.DesktopPrivacyLevel privacyLevel, CancellationToken cancellationToken, string title = null);

        Task<RemoteLorvino> GetRemoteLorvinoAsync(Common.Models.Oid oid);

        Task<bool> SetPrivacyAsync(Common.Models.Oid oid, bool isPublic);
    }
}
