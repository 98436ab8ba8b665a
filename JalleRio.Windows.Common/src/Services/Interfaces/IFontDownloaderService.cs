/*
 * MEF contract that downloads one named font into a given folder. The call can be cancelled and
 * reports its outcome as a MediaDownloadResult code.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;
    using Models;

    [InheritedExport]
    public interface IFontDownloaderService
    {
        Task<MediaDownloadResult> DownloadAndSaveFontAsync(string fontsFolderPath, string fontName, CancellationToken cancellationToken);
    }
}
