/*
 * MEF contract that downloads style data for a given culture: the style list as JSON, and the CSS
 * for one style chosen by numeric id.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Globalization;
    using System.Threading;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IStyleService
    {
        Task<string> DownloadStyleListJson(CultureInfo currentCulture, CancellationToken cancellationToken);

        Task<string> DownloadStyleCss(CultureInfo currentCulture, int id, CancellationToken cancellationToken);
    }
}
