/*
 * MEF contract that reads an item's CollabPolicy by Oid, notifies online editors about an upload
 * using a CollabPolicy, and downloads follow HTML from a presentation link.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models.ServiceRequestResults;

    [InheritedExport]
    public interface IMeetingService
    {
        Task<ServiceRequestResult<CollabPolicy>> GetCollabPolicy(Common.Models.Oid oid);

        Task NotifyOnlineEditorsAboutTheUpload(CollabPolicy policy);

        Task<Models.FollowHtml> DownloadFollowHtml(string remotePresentationLink);
    }
}
