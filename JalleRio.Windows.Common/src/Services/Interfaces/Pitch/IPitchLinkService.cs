/*
 * MEF contract for an item's share links. It creates a link with a name and two flags, lists links
 * wrapped in LiveOrCached, and updates or revokes a link by its id.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IPitchLinkService
    {
        Task<string> CreateLinkAsync(
            Common.Models.Oid oid,
            string name,
            bool visibleOnAnalytics,
            bool viewerIdentificationRequired);

        Task<LiveOrCached<RevocableLinkInfo[]>> GetLinksLiveOrCachedAsync(Common.Models.Oid oid);

        Task<bool> RevokeLinkAsync(
            string linkId,
            bool disableAnalytics,
            Common.Models.Oid oid);

        /// <summary>
        /// Takes the same name and two flags as creation, plus the link id and Oid, and reports
        /// success as a bool.
        /// </summary>
        Task<bool> UpdateLinkAsync(
            string linkId,
            string name,
            bool visibleOnAnalytics,
            bool viewerIdentificationRequired,
            Common.Models.Oid oid);
    }
}
