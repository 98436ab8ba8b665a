/*
 * MEF contract with one cancellable call that fetches the Storyboard for an item identified by
 * Oid.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface IStoryboardService
    {
        Task<Storyboard> GetStoryboard(Common.Models.Oid oid, CancellationToken cancellationToken);
    }
}
