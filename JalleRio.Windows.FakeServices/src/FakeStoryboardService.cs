/*
 * Implements IStoryboardService with a GetStoryboard that does no work and returns null for any
 * Oid or cancellation token.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Models;
using System.Threading;

namespace JalleRio.Windows.FakeServices
{
    public class FakeStoryboardService : IStoryboardService
    {
        public Task<Storyboard> GetStoryboard(Oid oid, CancellationToken cancellationToken)
        {
            return null;
        }
    }
}
