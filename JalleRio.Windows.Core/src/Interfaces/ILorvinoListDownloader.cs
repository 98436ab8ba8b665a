/*
 * MEF-exported contract that takes a CancellationToken and asynchronously returns an array of
 * LorvinoDescriptor.
 */
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ILorvinoListDownloader
    {
        Task<LorvinoDescriptor[]> DownloadRemoteLorvinoList(CancellationToken cancellationToken);
    }
}
