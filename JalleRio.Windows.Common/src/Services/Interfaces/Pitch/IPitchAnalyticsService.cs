/*
 * MEF contract that gets analytics for a link id and user id, wrapped in LiveOrCached, with
 * cancellation.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IPitchAnalyticsService
    {
        Task<LiveOrCached<Common.Models.AnalyticsResult>> GetAnalyticsResultLiveOrCachedAsync(
            string linkId,
            Common.Models.UserId currentUserId,
            CancellationToken cancellationToken);
    }
}
