/*
 * Asynchronously downloads the styles that are missing locally.
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface IStyleUpdater
    {
        Task DownloadMissingStylesAsync();
    }
}
